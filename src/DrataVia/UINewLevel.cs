/*
 * Two small screens: UINewLevel shows the rank icon, the one-based level number and the gold,
 * silver and point rewards of a level-up, and UINewVersion binds a single button that opens the
 * store page.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrataVia
{
    public class UINewLevel : BaseUI
    {
        [SerializeField] Image imageLevel;
        [SerializeField] Text textLevel;

        [SerializeField] GameObject boxGold;
        [SerializeField] Text textGold;

        [SerializeField] GameObject boxSilver;
        [SerializeField] Text textSilver;

        [SerializeField] GameObject boxPoint;
        [SerializeField] Text textPoint;

        [SerializeField] private Button close;

        protected override void OnSpawn()
        {
            App.UIManager.Bind(close, UIEnums.UINewLevel_Close, Hide);
        }

        public void SetValues(int level, int gold, int silver, int point)
        {
            imageLevel.sprite = App.ViewData.RankIcon(level);
            // Level is zero-based here, so level 0 is shown as 1.
            textLevel.text = (level + 1).ToString();
            // Each reward box is shown only for a positive amount; its text is set either way.
            boxGold.SetActive(gold > 0);
            textGold.text = gold.ToString();
            boxSilver.SetActive(silver > 0);
            textSilver.text = silver.ToString();
            boxPoint.SetActive(point > 0);
            textPoint.text = point.ToString();
        }
    }

    public class UINewVersion : BaseUIBehaviour
    {
        [SerializeField] private Button update;


        private void Awake()
        {
            App.UIManager.Bind(update, UIEnums.UINewVersion_Update, App.OpenStoreAppPage);
        }
    }
}
