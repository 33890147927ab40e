using UnityEngine;
using UnityEngine.UI;
namespace DrataVia
{
	/// <summary>
	/// Ui additional sales item.
	/// </summary>
	public class UIAdditionalSalesItem : BaseObj
	{
		
		/// <summary>
		/// The icon.
		/// </summary>
		[SerializeField]
		Image _icon;
		
		/// <summary>
		/// The value.
		/// </summary>
		[SerializeField]
		Text _value;
		
		/// <summary>
		/// The localization.
		/// </summary>
		Localization _localization;
		
		/// <summary>
		/// The value data.
		/// </summary>
		int _valueData;

		/// <summary>
		/// Gets the pre spawn count.
		/// </summary>
		/// <value>The pre spawn.</value>
		public override int PreSpawn
		{
			get
			{
				// Number of instances the spawner creates in advance.
				return 5;
			}
		}

		/// <summary>
		/// Init the specified icon, value and kind.
		/// </summary>
		/// <param name="icon">Icon.</param>
		/// <param name="value">Value.</param>
		/// <param name="kind">Kind.</param>
		public void Init(Sprite icon, int value,string kind)
		{
			_icon.sprite = icon;
			// A premium value is a duration in seconds, shown as short localized time text.
			if(kind == "premium")
			{
				_localization = Boot.Localization;
				// Subscribed on each premium Init and never removed, so a reused row can collect
				// several handlers.
				_localization.OnChanged+=UpdateLocalizationPremuim;
				
				_valueData = value;
				_value.text = UIAssistent.ConvertSecondsToTimeReduction(_valueData);					
			}
			else
			{
				_value.text = value.ToString();
			}
						
		}
		
		void UpdateLocalizationPremuim()
		{
			_value.text = UIAssistent.ConvertSecondsToTimeReduction(_valueData);			
		}
	}
}
