/*
 * Shows the summon log for one boss type as a scrolling list of text rows. OpenView(byte) stores
 * the type before the base open. HandleAfterOpenView then asks SummonBossMode for fresh log data
 * and draws whatever is already cached at once. When the mode raises UPDATE_BOSS_SUMMON_LOG
 * through dataUpdated, UpdateRank redraws from the cached strings. Rows come from a pool that
 * starts with the template item and only grows.
 */
using Com.Game.Module.SummonBoss;
using com.game.module.test;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Game.Module.SummonBoss
{
    public class SummonBossHistoryView : BaseView<SummonBossHistoryView>
    {
        private UIGrid gridRank;
        private GameObject rankItem;
        /// <summary>
        /// Pool of row objects. Index 0 is the template itself, so the template is reused as the
        /// first row rather than kept aside.
        /// </summary>
        private List<GameObject> rankObjs;
        private GameObject noneObj;
        private Button btnClose;
        private byte bossType;


        public override ViewLayer layerType
        {
            get { return ViewLayer.TopUILabyer; }
        }

        public override string url
        {
            get { return "UI/SummonBoss/SummonBossHistoryView.assetbundle"; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }


        protected override void Init()
        {
            btnClose = FindInChild<Button>("btn_close");
            btnClose.onClick = delegate(GameObject obj) { CloseView(); };

            gridRank = gameObject.FindInChild<UIGrid>("ScrolView/grid");
            rankItem = gameObject.FindChild("ScrolView/grid/item");
            // The template starts hidden so an empty or not yet loaded log shows no stray row.
            rankItem.SetActive(false);
            rankObjs = new List<GameObject>();
            rankObjs.Add(rankItem);

            UIScrollView scrollView = FindInChild<UIScrollView>("ScrolView");
            // Each grid Reposition also resets the scroll view's position, so every redraw leaves
            // the list at its reset position.
            gridRank.onReposition += scrollView.ResetPosition;

            noneObj = FindChild("none");
            noneObj.SetActive(false);
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<SummonBossMode>.Instance.RequestSummonLog(bossType);
            UpdateRank();
        }

        protected override void HandleBeforeCloseView()
        {
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<SummonBossMode>.Instance.dataUpdated += UpdateRankHandler;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<SummonBossMode>.Instance.dataUpdated -= UpdateRankHandler;
        }

        private void UpdateRankHandler(object sender, int code)
        {
            if (code == Singleton<SummonBossMode>.Instance.UPDATE_BOSS_SUMMON_LOG)
            {
                UpdateRank();
            }
        }

        private void UpdateRank()
        {
            List<string> list = Singleton<SummonBossMode>.Instance.GetBossLog(bossType);
            // No cached log for this type yet, for example while the request is still pending, so
            // the rows stay as they are until the update event arrives.
            if (list == null)
            {
                return;
            }

            int rankCount = rankObjs.Count;
            int logCount = list.Count;

            noneObj.SetActive(logCount == 0);

            // Only the shortfall is cloned. With 1 pooled row and 4 log lines, 3 clones are made;
            // with more rows than lines, none are made.
            for (int i = 0; i < logCount - rankCount; i++)
            {
                var rankObj = GameObject.Instantiate(rankItem) as GameObject;
                rankObj.gameObject.name = rankItem.gameObject.name;
                // Clones go under the template's parent with an identity local transform and the
                // NGUI layer, so the grid lays them out like the template.
                rankObj.transform.parent = rankItem.transform.parent.transform;
                rankObj.transform.localPosition = Vector3.zero;
                rankObj.transform.localRotation = Quaternion.identity;
                rankObj.transform.localScale = new Vector3(1, 1, 1);
                NGUITools.SetLayer(rankObj, LayerMask.NameToLayer("NGUI"));
                rankObjs.Add(rankObj);
            }

            // Rows past the log count are hidden rather than destroyed, so a later, longer log
            // reuses them.
            for (int i = 0; i < rankObjs.Count; i++)
            {
                if (i < logCount)
                {
                    rankObjs[i].SetActive(true);
                    rankObjs[i].FindInChild<UILabel>("content").text = list[i];
                }
                else
                {
                    rankObjs[i].SetActive(false);
                }
            }

            gridRank.Reposition();
        }

        /// <summary>
        /// The type is set first because HandleAfterOpenView reads it during base.OpenView.
        /// </summary>
        public void OpenView(byte bossType)
        {
            this.bossType = bossType;
            base.OpenView();
        }
    }
}
