using System.Collections.Generic;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// Every line-up suit, one row each (its name, bonus and whether the line-up has it), a panel
    /// of the line-up screen (TrumpChoiceView hands it its object).
    /// </summary>
    public class TrumpSuitView : BaseView<TrumpSuitView>
    {
        private GameObject itemTemplate;
        private readonly List<GameObject> rows = new List<GameObject>();

        protected override void Init()
        {
            rows.Clear();
            itemTemplate = FindChild("grid/item");
            itemTemplate.SetActive(false);
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
        }

        /// <summary>Shows the suits, those of activeSuits marked active.</summary>
        public void OpenView(List<SysTrumpSuit> activeSuits)
        {
            OpenView();
            int index = 0;
            foreach (object row in BaseDataMgr.instance.GetDicByType<SysTrumpSuit>().Values)
            {
                SysTrumpSuit suit = (SysTrumpSuit)row;
                if (rows.Count <= index)
                {
                    rows.Add(NGUITools.AddChild(itemTemplate.transform.parent.gameObject, itemTemplate));
                }
                GameObject go = rows[index++];
                go.SetActive(true);
                NGUITools.FindInChild<UILabel>(go, "name").text = suit.name;
                NGUITools.FindInChild<UILabel>(go, "desc").text = suit.desc;
                NGUITools.FindInChild<UILabel>(go, "state").text = LanguageManager.GetWord(activeSuits.Contains(suit) ? "TrumpSuitView_100" : "TrumpSuitView_200");
            }
            FindInChild<UIGrid>("grid").Reposition();
        }
    }
}
