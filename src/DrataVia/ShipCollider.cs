/*
 * Tags a collider hierarchy with its owning ship and part type, and switches its active child
 * colliders between trigger and solid.
 */
using Warship.Runtime.Entity.Plain;
using UnityEngine;

namespace DrataVia
{

	public class ShipCollider : BaseBehaviour
	{
		public Ship Ship { get; private set; }
		public void SetShip(Ship val) { Ship = val; }
		
		public PartType PartType { get; private set; }
		public void SetPartType(PartType val) { PartType = val; }

		public void SetTriggers(bool set)
		{
			foreach (var c in GetComponentsInChildren<Collider>())
			{
				c.isTrigger = set;
			}
		}
	}

}
