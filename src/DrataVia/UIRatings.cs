/*
 * Leaderboard screen. On spawn it shows one header toggle for each top whose condition the player
 * meets, in the order the tops data enumerates, and wires each toggle to switch to its top. It
 * also builds the row list with the three podium rows ahead of the table rows. Showing the screen
 * loads "damage" the first time and otherwise reloads the current top. Results come back through
 * TopsController.Refresh into SetData, which fills the rows with rewards, sets the player's own
 * place and rewrites the description, which is also rebuilt when the localization changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DrataVia;
using Common.Models.Top;
using System;
using Warship.Models.Data.Levels;

namespace DrataVia
{
    public class UIRatings : BaseUI
    {
        #region Caching variables

        [SerializeField] private Button back;
        [SerializeField] private Button close;
        [SerializeField] private List<Toggle> topsHeaders;
        [SerializeField] private Toggle topDamage;
        [SerializeField] private Toggle topKills;
        [SerializeField] private Toggle topWins;
        [SerializeField] private UIRatingsItem place1;
        [SerializeField] private UIRatingsItem place2;
        [SerializeField] private UIRatingsItem place3;
        [SerializeField] private Transform tableItems;
        [SerializeField] private UIRatingsItem placePlayer;
        [SerializeField] private Text description;

        #endregion

        private Localization _localization;
        private string kind = string.Empty;
        private int _awarded;
        /// <summary>
        /// Maps a top's key to its description key, and is filled only for tops flagged
        /// HasDescription.
        /// </summary>
        private readonly Dictionary<string, string> _locDescription = new Dictionary<string, string>();
        private readonly List<UIRatingsItem> items = new List<UIRatingsItem>();

        protected override void OnSpawn()
        {
            _localization = Boot.Localization;
            _localization.OnChanged += OnUpdateLocalization;
            App.UIManager.Bind(back, UIEnums.UIRatings_back, Hide);
            App.UIManager.Bind(close, UIEnums.UIRatings_close, Hide);

            var data = App.Backend.TopsData;
            int idx = 0;

            // Every header is hidden first so that any header left unused by the loop below stays
            // hidden.
            for (int i = 0; i < topsHeaders.Count; i++)
            {
                topsHeaders[i].gameObject.SetActive(false);
            }

            foreach (var topData in data)
            {
                if (topData.Value.Condition.Check(App.Backend.PlayerData))
                {
                    // idx counts only the tops that pass their condition, so a null header slot is
                    // skipped but still uses up an index.
                    if (topsHeaders[idx] != null)
                    {
                        // Each lambda captures the topData of its own iteration, so every toggle
                        // selects its own top. Deselection is ignored.
                        topsHeaders[idx].onValueChanged.AddListener(sel => 
                        {
                            if (sel)
                            {
                                SetTop(topData.Key);
                            }
                        });

                        if (topData.Value.HasDescription)
                        {
                            _locDescription.Add(topData.Key, topData.Value.Description);
                        }

                        // The header's name label is read from the toggle's third child (index 2).
                        var text = topsHeaders[idx].transform.GetChild(2).GetComponent<LocText>();
                        if (text != null)
                        {
                            text.SetKey(topData.Value.Name);
                        }

                        topsHeaders[idx].gameObject.SetActive(true);
                    }
                    idx++;
                }
            }

            tableItems.GetComponentsInChildren(items);

            // Inserting at 0 in reverse order gives place1, place2, place3 and then the table
            // rows, so items[i] is the row for place i + 1.
            items.Insert(0, place3);
            items.Insert(0, place2);
            items.Insert(0, place1);
        }

        protected override void OnShow()
        {
            // kind is empty only before any top has been selected.
            if (kind == string.Empty)
            {
                SetTop("damage");
            }
            else
            {
                Refresh(kind);
            }
        }

        private void SetTop(string newKind)
        {
            // Selecting the top already shown does not reload it.
            if (kind == newKind)
                return;

            kind = newKind;
            Refresh(kind);
        }

        private void Refresh(string topName)
        {
            // Errors are only logged, and the rows already on screen stay as they were.
            App.Backend.TopsController.Refresh(topName, SetData, error =>
            {
                Debug.Log($"Rating error : {error}");
            });
        }

        private void SetData(List<PlayerTopState> data)
        {
            placePlayer.Disable();

            // Every row is cleared first, so rows past data.Count stay empty.
            for (int i = 0; i < items.Count; i++)
            {
                items[i].DeInit();
            }

            var curTopData = App.Backend.GetTopData(kind);
            _awarded = curTopData.Awarded;

            // Rows within the reward list get their own reward, rows after that but below Awarded
            // reuse the last reward, and the rest get none; with 3 rewards and Awarded 10, rows
            // 0–2 get their own, rows 3–9 get the third, and rows 10 and above get null.
            for (int i = 0; i < data.Count; i++)
            {
                if (i < curTopData.Rewards.Count)
                {
                    items[i].SetData(i, data[i], curTopData.Rewards[i]);
                }
                else if (i < curTopData.Awarded)
                {
                    items[i].SetData(i, data[i], curTopData.Rewards[curTopData.Rewards.Count - 1]);
                }
                else
                {
                    items[i].SetData(i, data[i], null);
                }
            }

            // The player's entry is the first one whose PlayerId contains the player's id.
            var searchingTopState = data.Find(x => x.PlayerId.Contains(App.Backend.PlayerData.Player.Id));

            string place;

            // A found entry gives a 1-based place; a player missing from the list shows "---" if
            // their value for this top is 0, and ">1000" otherwise.
            if (searchingTopState != null)
            {
                place = (data.IndexOf(searchingTopState) + 1).ToString();
            }
            else if (curTopData.GetValue(App.Backend.PlayerData) == 0)
            {
                place = "---";
            }
            else
            {
                place = ">1000";
            }

            placePlayer.SetUserData(place, App.Backend.PlayerData.Player.Name, curTopData.GetValue(App.Backend.PlayerData));

            // The description is rebuilt here because _awarded may have just changed.
            OnUpdateLocalization();
        }

        private void OnUpdateLocalization()
        {
            string addCaption = string.Empty;
            // A second description line is added unless its key contains
            // "rating_teamwins_description".
            if (_locDescription.ContainsKey(kind) && !_locDescription[kind].Contains("rating_teamwins_description"))
            {
                addCaption = "\n" + _localization.Get(_locDescription[kind]);
            }
            // The localized "ratings_get_to_top" string is used as a format string, with _awarded
            // as its first argument.
            description.text = string.Format(_localization.Get("ratings_get_to_top"), _awarded) + addCaption;
        }
    }
}
