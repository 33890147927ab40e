/*
 * One cell of the customization list: it draws a sail or flag entry with its icon, up to three
 * effect badges and its locked and installed markers, and forwards clicks to its UICustomization
 * host. The kind of entry drawn is read from the host's CustomizationType on every Apply and
 * OnClick, so content must match the active tab. One selector frame, shared by all cells, is moved
 * under whichever cell is chosen. Init must run before Apply or OnClick, since both use the host
 * and the frame.
 */
using DrataVia;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Warship.Models.Prices;

public class UICustomizationItem : BaseUI, IScrollableListElement
{
    [SerializeField]
    private GameObject _firstAnchor;

    [SerializeField]
    private GameObject _secondAnchor;

    [SerializeField]
    private GameObject _thirdAnchor;

    [SerializeField]
    private Text _firstCountText;

    [SerializeField]
    private Text _secondCountText;

    [SerializeField]
    private Text _thirdCountText;

    [SerializeField]
    private Image _firstImage;

    [SerializeField]
    private Image _secondImage;

    [SerializeField]
    private Image _thirdImage;

    [SerializeField]
    private RawImage _skinImage;
    
    [SerializeField]
    private GameObject _lockedImage;

    [FormerlySerializedAs("_unlockedImage")]
    [SerializeField]
    private GameObject _chosenImage;

    [SerializeField]
    private Transform _selectAnchor;

    private RectTransform _selectorFrame;

    private Tapper _buttonComponent;

    private UICustomization _uiCustomization;
    private IUICustomizationElementContent _content;

    private RectTransform _cachedTransform;
    /// <summary>
    /// Looks up the RectTransform on first access and reuses it afterwards.
    /// </summary>
    public RectTransform CachedRectTransform
    {
        get
        {
            if(_cachedTransform == null)
            {
                _cachedTransform = this.gameObject.GetComponent<RectTransform>();
            }

            return _cachedTransform;
        }
    }

    public void Init(RectTransform selectorFrame, UICustomization host, int id)
    {
        _selectorFrame = selectorFrame;
        _uiCustomization = host;
        _buttonComponent = GetComponent<Tapper>();

        // The id is the host's creation index, given to the binding for this cell's click.
        App.UIManager.Bind(_buttonComponent, UIEnums.UICustomizationItem_OnClick, OnClick, null, id);
    }

    /// <summary>
    /// Percent templates; the negative one carries a leading space and the positive one does not.
    /// </summary>
    private string positive_val = "+ {0}%";
    private string negative_val = " - {0}%";

    public void SetLocked(bool locked)
    {
        _lockedImage.SetActive(locked);
    }

    /// <summary>
    /// The host handler runs first so the chosen entry is recorded, then the shared frame is
    /// reparented here and placed at this cell's anchor.
    /// </summary>
    public void OnClick()
    {
        if(_uiCustomization.CustomizationType == CustomizationType.Sails)
        {
            var data = _content as SailsItemData;
            _uiCustomization.OnSailsClicked(data, this);
        }
        else if(_uiCustomization.CustomizationType == CustomizationType.Flag)
        {
            var data = _content as FlagItemData;
            _uiCustomization.OnFlagClicked(data, this);
        }

        _selectorFrame.gameObject.SetActive(true);
        _selectorFrame.SetParent(_selectAnchor);
        _selectorFrame.anchoredPosition = Vector2.zero;
    }

    public int ContentIndex { get; set; }

    /// <summary>
    /// Content is cast to the type of the host's active tab; any other tab value throws.
    /// </summary>
    public void Apply(object content)
    {
        if(_uiCustomization.CustomizationType == CustomizationType.Sails)
        {
            var data = content as SailsItemData;
            _content = data;

            _skinImage.texture = App.ViewData.GetSkin(data.Name).Icon.texture;
            _skinImage.uvRect = new Rect(0, 0, 1, 1);

            // Badge slots follow the effect count: one shows the first slot, two show two slots,
            // and three or more show three, ignoring any further effects.
            if (data.Effects != null && data.Effects.Count > 0)
            {
                _firstAnchor.SetActive(true);

                _firstCountText.text = GetEffectValueString(data.Effects[0].Value);
                _firstImage.sprite = App.ViewData.ShipCharIconsCustomize.GetCharSprite(data.Effects[0].Kind);

                if (data.Effects.Count == 1)
                {
                    _secondAnchor.SetActive(false);
                    _thirdAnchor.SetActive(false);
                } 
                else if (data.Effects.Count == 2)
                {
                    _secondAnchor.SetActive(true);
                    _thirdAnchor.SetActive(false);

                    _secondCountText.text = GetEffectValueString(data.Effects[1].Value);
                    _secondImage.sprite = App.ViewData.ShipCharIconsCustomize.GetCharSprite(data.Effects[1].Kind);
                }
                else
                {
                    _secondAnchor.SetActive(true);
                    _thirdAnchor.SetActive(true);

                    _secondCountText.text = GetEffectValueString(data.Effects[1].Value);
                    _secondImage.sprite = App.ViewData.ShipCharIconsCustomize.GetCharSprite(data.Effects[1].Kind);

                    _thirdCountText.text = GetEffectValueString(data.Effects[2].Value);
                    _thirdImage.sprite = App.ViewData.ShipCharIconsCustomize.GetCharSprite(data.Effects[2].Kind);
                }
            }
            else
            {
                _firstAnchor.SetActive(false);
                _secondAnchor.SetActive(false);
                _thirdAnchor.SetActive(false);
            }

            _chosenImage.SetActive(_content.IsSet);
        }
        else if(_uiCustomization.CustomizationType == CustomizationType.Flag)
        {
            var data = content as FlagItemData;
            _content = data;
            
            App.ViewData.FillRawImageFlag(_skinImage, (DrataVia.FlagType)data.BdIndex);

            if (data.Effect != null)
            {
                _firstAnchor.SetActive(true);
                
                // Flag badges use the player characteristic icons, while sail badges use the ship
                // characteristic icons.
                _firstImage.sprite = App.ViewData.PlayerCharIconsCustomize.GetCharSprite(data.Effect.Kind);
                _firstCountText.text = GetEffectValueString(data.Effect.Value);
            } else
            {
                _firstAnchor.SetActive(false);
            }

            _secondAnchor.SetActive(false);
            _thirdAnchor.SetActive(false);

            _chosenImage.SetActive(_content.IsSet);
        }
        else
        {
            throw new System.Exception("Not impl customization type item apply");
        }

        // A cell not chosen hides the frame only while the frame sits under this cell, so
        // redrawing a reused cell does not hide a frame belonging to another cell.
        if(_content.IsChosen)
        {
            _selectorFrame.gameObject.SetActive(true);
            _selectorFrame.SetParent(_selectAnchor);
            _selectorFrame.anchoredPosition = Vector2.zero;
        } else if(_selectorFrame.parent == _selectAnchor)
        {
            _selectorFrame.gameObject.SetActive(false);
        }
        
        // Locked when the entry is neither owned nor free.
        SetLocked(!(_content.IsBought || _content.Price == 0));
    }

    /// <summary>
    /// Turns a fraction into a signed whole percent, rounded up. A positive 0.051 gives a ceiling
    /// of 5.1, which is 6, so the text is + 6%. Converting to decimal first keeps a float such as
    /// 0.05 from giving 6 instead of 5.
    /// </summary>
    private string GetEffectValueString(float value)
    {
        if(value < 0)
        {
            value *= -1;
            // The magnitude is rounded up, so 0.123 becomes 13.
            return string.Format(negative_val, (int)System.Math.Ceiling((decimal)value * 100));
        }

        return string.Format(positive_val, (int)System.Math.Ceiling((decimal)value * 100));
    }
}
