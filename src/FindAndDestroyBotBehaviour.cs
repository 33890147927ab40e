/*
 * Bot behaviour subclass that adds nothing to BotBehaviour.
 */
using Common;
using UnityEngine;

public class FindAndDestroyBotBehaviour : BotBehaviour
{
	public FindAndDestroyBotBehaviour()
	{
	}
}
