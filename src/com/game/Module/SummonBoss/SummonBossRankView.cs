/*
 * Lists the appear and disappear records of one summoned boss, given by seqId. OpenView(uint)
 * stores the seqId; on open, the view requests the track list and draws whatever is already
 * cached. When SummonBossMode raises UPDATE_BOSS_RANK, which its track update uses, the rows are
 * redrawn. Each row shows a 1-based index, a start line with hour and minute, and an end line
 * whose text and colour depend on summonType. Rows are pooled: the template is row 0, clones are
 * added only when needed, and surplus rows are hidden.
 */
using com.game.module.test;
using com.game.manager;
using com.game.data;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Game.Module.SummonBoss
{
    public class SummonBossRankView : BaseView<SummonBossRankView>
    {
        private UIGrid gridRank;
        private GameObject rankItem;
        /// <summary>
        /// Row pool starting with the template item; it never shrinks.
        /// </summary>
        private List<GameObject> rankObjs;
        private GameObject noneObj;
        private Button btnClose;
        private uint seqId;

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopUILabyer; }
        }

        public override string url
        {
            get { return "UI/SummonBoss/SummonBossRankView.assetbundle"; }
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
            btnClose.onClick = delegate(GameObject obj){ CloseView(); };

            gridRank = gameObject.FindInChild<UIGrid>("ScrolView/grid");
            rankItem = gameObject.FindChild("ScrolView/grid/item");
            rankItem.SetActive(false);
            rankObjs = new List<GameObject>();
            rankObjs.Add(rankItem);

            UIScrollView scrollView = FindInChild<UIScrollView>("ScrolView");
            // Every grid Reposition also resets the scroll view's position.
            gridRank.onReposition += scrollView.ResetPosition;

            noneObj = FindChild("none");
            noneObj.SetActive(false);
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<SummonBossMode>.Instance.RequestBossTrack(seqId);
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
            // The mode raises this code for both rank and track updates, so a rank update also
            // redraws this list from the track cache.
            if (code == Singleton<SummonBossMode>.Instance.UPDATE_BOSS_RANK)
            {
                UpdateRank();
            }
        }

        private void UpdateRank()
        {
            var tracks = Singleton<SummonBossMode>.Instance.GetBossTrack(seqId);
            // Nothing is cached for this seqId yet, so the current rows stay until the update
            // event arrives.
            if (tracks == null)
            {
                return;
            }

            int rankCount = rankObjs.Count;
            int trackCount = tracks.Count;

            noneObj.SetActive(trackCount == 0);

            // Example: 1 pooled row and 5 tracks give 4 clones. A later list of 2 tracks reuses
            // rows 0 and 1 and hides the rest.
            for (int i=0; i<trackCount-rankCount; i++)
            {
                var rankObj = GameObject.Instantiate(rankItem) as GameObject;
                rankObj.gameObject.name = rankItem.gameObject.name;
                rankObj.transform.parent = rankItem.transform.parent.transform;
                rankObj.transform.localPosition = Vector3.zero;
                rankObj.transform.localRotation = Quaternion.identity;
                rankObj.transform.localScale = new Vector3(1, 1, 1);
                NGUITools.SetLayer(rankObj, LayerMask.NameToLayer("NGUI"));
                
                rankObjs.Add(rankObj);
            }

            // The static boss row supplies its type. Type 1 picks one set of words for the start
            // and end lines, and any other type picks the other set.
            var summonBoss = BaseDataMgr.instance.GetDataById<SysSummonBossVo>(seqId);
            for (int i=0; i<rankObjs.Count; i++)
            {
                if (i<trackCount)
                {
                    rankObjs[i].SetActive(true);
                    // Rows are renamed to their 1-based position, so a row's name matches its
                    // displayed index.
                    rankObjs[i].gameObject.name = (i + 1).ToString();
                    rankObjs[i].FindInChild<UILabel>("rank").text = (i + 1) + ".";
                    rankObjs[i].FindInChild<UILabel>("start").text = ((summonBoss.type == 1 ? LanguageManager.GetWord("SummonBossRankView_100") : LanguageManager.GetWord("SummonBossRankView_200")) + LanguageManager.GetWord("SummonBossRankView_300")) + SummonBossMode.PaddingZero(tracks[i].bHour.ToString(), 2) + ":" + SummonBossMode.PaddingZero(tracks[i].bMin.ToString(), 2);
                    
                    UILabel endLab = rankObjs[i].FindInChild<UILabel>("end");
                    // summonType 1 shows the end time in white; any other value shows a fixed word
                    // in a fixed colour. The colour is set on both branches because pooled rows
                    // keep the colour from an earlier draw.
                    if (tracks[i].summonType == 1) //击杀
                    {
                        endLab.color = Color.white;
                        endLab.text = (summonBoss.type == 1 ? LanguageManager.GetWord("SummonBossRankView_400") : LanguageManager.GetWord("SummonBossRankView_500")) + LanguageManager.GetWord("SummonBossRankView_600") + SummonBossMode.PaddingZero(tracks[i].eHour.ToString(), 2) + ":" + SummonBossMode.PaddingZero(tracks[i].eMin.ToString(), 2);
                    }
                    else
                    {
                        endLab.color = new Color(236.0f/255.0f, 135.0f/255.0f, 14/255.0f, 1.0f);
                        endLab.text = LanguageManager.GetWord("SummonBossRankView_700");
                    }
                }
                else
                {
                    rankObjs[i].SetActive(false);
                }
            }

            gridRank.Reposition();
        }

        /// <summary>
        /// seqId is set first because HandleAfterOpenView reads it during base.OpenView.
        /// </summary>
        public void OpenView(uint seqId)
        {
            this.seqId = seqId;
            base.OpenView();
        }
    }
}
