/*
 * Draws one squad's sector of a circular scope. Init rotates the piece into its slot and sizes its
 * fill to 1/total of the full fill. UpdateSquad, called from outside, then redraws the sector from
 * the squad's reload and firing state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIScopeSquad : BaseUI
	{
		[SerializeField]
		private Image fill;
		[SerializeField]
		private Image div0;
		[SerializeField]
		private Image div1;

		private GunSquad squad;
		private float maxAmount;
		[SerializeField]
		private Color ready  = Color.green;
		[SerializeField]
		private Color fire   = Color.red;
		[SerializeField]
		private Color load   = Color.yellow;

		public override int PreSpawn
		{
			get
			{
				return 8;
			}
		}

		protected override void OnDespawn()
		{
			squad = null;
		}
		
		private const float DivAngle = 3f;
		public UIScopeSquad Init(GunSquad _squad, int index, int total)
		{			
			squad = _squad;
			// Negative, so the slots step clockwise. For example, total 4 gives -90° and maxAmount
			// 0.25, and index 2 sits at -180°.
			var angle = -360f / total;
			maxAmount = 1f / total;

			transform.rotation = Quaternion.Euler(0f, 0f, index * angle);
			fill.fillAmount = maxAmount;

			div0.fillAmount = 1f / (60f * 2f); // 3 degrees
			div1.fillAmount = 1f / (60f * 2f);
			div0.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			// div0 sits at the start of the sector and div1 at its end, pulled back by DivAngle
			// (-87° when total is 4).
			div1.transform.localRotation = Quaternion.Euler(0f, 0f, angle + DivAngle);

			Enable();
			return this;
		}

		public void UpdateSquad()
		{
			// Needs squad set by Init; OnDespawn clears it to null.
			if(squad.IsReloading)
			{
				fill.fillAmount = maxAmount * squad.LoadProgress;
				fill.color = load;
			}
			else
			{
				fill.fillAmount = maxAmount;
				fill.color = squad.IsFiring ? fire : ready;
			}
		}
	}
}
