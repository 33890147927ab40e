/*
 * Popup shown after a ship purchase, displaying the ship's HD icon, class icon and name looked up
 * by id. Its OK button destroys the object held in noMoneyPop and opens the harbor. The button
 * binding is added in Start and removed in OnDestroy.
 */
using DrataVia;
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UIPopUpBuyShipSuccess : BaseUI
    {
        [SerializeField] Tapper okButton;
        [SerializeField] GameObject noMoneyPop;

        [SerializeField] Image _shipImage;
        [SerializeField] Image _shipClassImage;
        [SerializeField] Text _shipNameText;
       
        public void Init(int shipId)
        {
            _shipImage.sprite = App.ViewData.ShipIconHD(shipId);
            var icon = App.ViewData.ShipType(App.Backend.Ships[shipId].Category).right;

            _shipClassImage.sprite = icon;
            _shipClassImage.SetNativeSize();

            var shipName = App.Backend.Ships[shipId].Name;
            _shipNameText.text = shipName;

            // Shifts the class icon left by half of 15 units per name character from a base of
            // -37; a name of 8 characters gives 15*8/2 = 60, so x = -97, while 7 characters gives
            // 105/2 = 52 by integer division, so x = -89.
            _shipClassImage.rectTransform.anchoredPosition = new Vector2(-37 - 15 * shipName.Length / 2, _shipClassImage.rectTransform.anchoredPosition.y);
        }

        void Start()
        {
            App.UIManager.Bind(okButton, UIEnums.UIPopUpBuyShipSuccess_OkButton, ClickOnOk);
        }

        void ClickOnOk()
        {
            Destroy(noMoneyPop);
            App.UI.ShowHarbor();
        }

        void OnDestroy()
        {
            App.UIManager.UnBind(UIEnums.UIPopUpBuyShipSuccess_OkButton);
        }
    }
}
