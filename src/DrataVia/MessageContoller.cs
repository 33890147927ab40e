/*
 * Shows the player's queued messages one dialog at a time. Init resets the counter and opens the
 * first message, and each NextMessage call opens the next one after a 0.5-second wait. When the
 * list runs out, the messages are applied on the backend and endCallback fires. endCallback must
 * be set before Init, which also calls it at once for an empty list, without applying anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using Warship.Models.Messages;
namespace DrataVia
{
	public class MessageContoller
	{
		int _cnt;		
		
		List<Message> _messages;		
		
		public UnityAction endCallback;
		
		public MessageContoller()
		{			
		}
		
		public void Init()
		{
			_cnt = 0;
			_messages = App.Backend.PlayerData.Player.Messages;
			if(_messages.Count == 0)
			{				
				endCallback();
				return;
			}
		
			IMessageView messageView = _messages[_cnt] as IMessageView;
			
			messageView.ShowDialogWindow();
			
			// _cnt always points at the next message to show: with 2 messages, NextMessage shows
			// index 1, then the next call finds 2 <= 2 and finishes.
			_cnt++;
		}
		
		public void NextMessage()
		{		
			if(_messages.Count <= _cnt)
			{
				App.Backend.Actions.ApplyMessages(App.Backend.PlayerData);		
				endCallback();
				return;
			}		
			
			Boot.WaitTime(0.5f,() =>
			{
				IMessageView mv = _messages[_cnt] as IMessageView;
				
				mv.ShowDialogWindow();
				
				_cnt++;									
			});			
		}
	}	
}
