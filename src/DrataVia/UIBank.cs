/*
 * Runs the bank screen, whose six tab toggles each show or hide their own content panel. When
 * spawned, it binds the back button through App.UIManager to App.UI.GoBack, matches every panel to
 * its toggle's current state, then listens for toggle changes. SetCategory selects a tab by name.
 */
using UnityEngine;
using DrataVia;
using UnityEngine.UI;

namespace DrataVia
{
  public class UIBank : BaseUI
  {
    [SerializeField] private Button backButton;

    [Header("Toggle Group")]
    public Toggle salesButton;
    public Toggle silverButton;
    public Toggle goldButton;
    public Toggle rubyButton;
    public Toggle itemsButton;
    public Toggle chestsButton;

    [Header("Panels")]
    public GameObject panelSales;
    public GameObject panelSilver;
    public GameObject panelGold;
    public GameObject panelRuby;
    public GameObject panelItems;
    public GameObject panelChests;

    protected override void OnSpawn()
    {
      App.UIManager.Bind(backButton, UIEnums.UIBank_BackButton, App.UI.GoBack);

      CheckPanelStatusFunc();

      salesButton.onValueChanged.AddListener(ChangeToSales);
      silverButton.onValueChanged.AddListener(ChangeToSilver);
      goldButton.onValueChanged.AddListener(ChangeToGold);
      rubyButton.onValueChanged.AddListener(ChangeToRuby);
      itemsButton.onValueChanged.AddListener(ChangeToItems);
      chestsButton.onValueChanged.AddListener(ChangeToChests);
    }

    /// <summary>
    /// Each handler mirrors one toggle onto its panel, so a toggle turning off hides its panel too.
    /// </summary>
    private void ChangeToSales(bool yes)
    {
      panelSales.SetActive(yes);
    }

    private void ChangeToSilver(bool yes)
    {
      panelSilver.SetActive(yes);
    }

    private void ChangeToGold(bool yes)
    {
      panelGold.SetActive(yes);
    }

    private void ChangeToRuby(bool yes)
    {
      panelRuby.SetActive(yes);
    }

    private void ChangeToItems(bool yes)
    {
      panelItems.SetActive(yes);
    }

    private void ChangeToChests(bool yes)
    {
      panelChests.SetActive(yes);
    }

    /// <summary>
    /// Needed because the listeners are added after this call, so toggles already on at spawn would
    /// otherwise leave their panels as saved in the scene.
    /// </summary>
    private void CheckPanelStatusFunc()
    {
      panelSales.SetActive(salesButton.isOn);
      panelSilver.SetActive(silverButton.isOn);
      panelGold.SetActive(goldButton.isOn);
      panelRuby.SetActive(rubyButton.isOn);
      panelItems.SetActive(itemsButton.isOn);
      panelChests.SetActive(chestsButton.isOn);

    }

    /// <summary>
    /// Turning an off toggle on raises onValueChanged, which shows its panel once listeners exist.
    /// "point" maps to the ruby tab and "chest" to the chests tab, and an unknown name changes
    /// nothing. This method only switches a tab on and never turns other tabs off itself.
    /// </summary>
    public void SetCategory (string category)
    {
      if (category == "sales")
      {
        salesButton.isOn = true;
      }
      if (category == "gold")
      {
        goldButton.isOn = true;
      }
      if (category == "silver")
      {
        silverButton.isOn = true;
      }
      if (category == "chest")
      {
        chestsButton.isOn = true;
      }
      if (category == "point")
      {
        rubyButton.isOn = true;
      }
      if (category == "items")
      {
        itemsButton.isOn = true;
      }
    }
  }
}
