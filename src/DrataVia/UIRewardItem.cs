/*
 * Shows one reward in a cell: a value text and exactly one of five icon objects. Each Set method
 * enables the cell, hides all icons, writes the value and turns on its own icon, so the last call
 * decides what the cell shows; SetPremium only recolors the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
	public class UIRewardItem : BaseUIBehaviour
	{
		// ReSharper disable FieldCanBeMadeReadOnly.Local
		[SerializeField] private GameObject exp;
		[SerializeField] private GameObject moneySilver;
		[SerializeField] private GameObject moneyGold;
		[SerializeField] private GameObject moneyPoints;
		[SerializeField] private GameObject chestSilver;
		[SerializeField] private Text value;
		/// <summary>
		/// These defaults apply unless the inspector sets other colors; SetPremium picks between
		/// the two.
		/// </summary>
		[SerializeField] private Color colorNormal   = Color.white;
		[SerializeField] private Color colorPrem     = Color.yellow;
		// ReSharper restore FieldCanBeMadeReadOnly.Local

		private void DisableAll()
		{
			this.exp.SetActive(false);
			this.moneySilver.SetActive(false);
			this.moneyGold.SetActive(false);
			this.moneyPoints.SetActive(false);
			this.chestSilver.SetActive(false);
		}

		public void SetPremium(bool premium)
		{
			this.value.color = premium ? this.colorPrem : this.colorNormal;
		}

		private void SetValue(int val)
		{
			this.value.text = val.ToString();
		}

		public void SetExp(int val)
		{
			this.Enable();
			// Hiding all icons first clears the icon left by an earlier Set call on the same cell.
			this.DisableAll();
			this.SetValue(val);
			this.exp.SetActive(true);
		}

		public void SetMoneySilver(int val)
		{
			this.Enable();
			this.DisableAll();
			this.SetValue(val);
			this.moneySilver.SetActive(true);
		}
		
		public void SetMoneyGold(int val)
		{
			this.Enable();
			this.DisableAll();
			this.SetValue(val);
			this.moneyGold.SetActive(true);
		}
		
		public void SetMoneyPoints(int val)
		{
			this.Enable();
			this.DisableAll();
			this.SetValue(val);
			this.moneyPoints.SetActive(true);
		}
		
		public void SetChestSilver(int val)
		{
			this.Enable();
			this.DisableAll();
			this.SetValue(val);
			this.chestSilver.SetActive(true);
		}
	}
}
