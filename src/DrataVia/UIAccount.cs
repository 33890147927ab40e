/*
 * Account panel that subscribes to the UpdateAcc event on spawn and raises that same event when
 * its add button is clicked; the handler only writes a debug log.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
namespace DrataVia
{
	public class UIAccount : BaseUI
	{
		[SerializeField]
		Button _buttonAddAcc;
		
		[SerializeField]
		Text _text;
		
		protected override void OnSpawn()
		{			 
			App.EventsManager.Subscribe(EventLogic.UpdateAcc,OnUpdateAcc);
		}
		
		void OnUpdateAcc(object sender,System.EventArgs e)
		{
			Debug.Log("TEST");
		}
		
		void Start()
		{
			_buttonAddAcc.onClick.AddListener(()=>
			{
				App.EventsManager.Raise(EventLogic.UpdateAcc,EventsManager.Empty);
			});
		}
		
	}
}
