/*
 * Shows one adventure opponent card: level, name and progress out of 15, guild, head icon and up
 * to five trumps with their star counts. Init must run first, since assigning PAdventureInfo
 * writes straight into the labels and sprites that Init finds. CurIndex must also be set before
 * that assignment, because the progress text is built only then. Opening the view registers tips
 * for the shown trumps. The start button opens the trump choice view; once a choice is made, the
 * adventure id is sent through AdventureMode.ApplyAdventureDo and the card closes.
 */
using Com.Game.Module.Manager;
using Com.Game.Module.Tips;
using Com.Game.Module.Trump;
using com.game.data;
using com.game.manager;
using com.game.module.test;
using Proto;
using System.Collections.Generic;
using UnityEngine;

namespace Com.Game.Module.Adventure
{
    public class AdventureInfoView : BaseView<AdventureInfoView>
    {
        public Button _btn_ks;

        private UISprite _head;

        private UILabel _guildName;

        private UILabel _name;

        private PCustomDataType.PAdventureInfo _PAdventureInfo;

        private UISprite[] trumps;

        private UIAtlas propAtlas;

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.NoneLayer;
            }
        }

        public PCustomDataType.PAdventureInfo PAdventureInfo
        {
            get
            {
                return _PAdventureInfo;
            }
            set
            {
                _PAdventureInfo = value;
                // Example: level 30, name X and CurIndex 4 give "LV.30X  (4/15)". An empty or null
                // guild name falls back to a language string.
                _name.text = "LV." + _PAdventureInfo.level + _PAdventureInfo.name + "  (" + CurIndex + "/15)";
                _guildName.text = LanguageManager.GetWord("AdventureInfoView_100") + (string.IsNullOrEmpty(_PAdventureInfo.guildName) ? LanguageManager.GetWord("AdventureInfoView_200") : _PAdventureInfo.guildName);
                // Status 2 shows the start button and status 3 hides it; any other status leaves
                // it as it was.
                if (_PAdventureInfo.status == 2)
                {
                    _btn_ks.gameObject.SetActive(true);
                }
                else if(_PAdventureInfo.status == 3)
                {
                    _btn_ks.gameObject.SetActive(false);
                }
                // The head sprite name is the job value followed by 1, so job 2 gives sprite 21.
                _head.spriteName = _PAdventureInfo.job + "1";

                // Slots beyond the trump count are hidden, and trumps beyond the five slots are
                // not shown. Three trumps, for example, fill slots 1 to 3 and hide 4 and 5.
                for (int i = 0; i < trumps.Length; i++)
                {
                    if (i < _PAdventureInfo.trumps.Count)
                    {
                        NGUITools.SetActive(trumps[i], true);
                        com.game.data.SysTrumpVo baseTrumpVo = com.game.manager.BaseDataMgr.instance.GetDataById<com.game.data.SysTrumpVo>(_PAdventureInfo.trumps[i].trumpId);
                        trumps[i].spriteName = baseTrumpVo.icon.ToString();
                        trumps[i].MakePixelPerfect();
                        setStars(trumps[i].gameObject, _PAdventureInfo.trumps[i].star);  
                    }
                    else
                    {
                        NGUITools.SetActive(trumps[i], false);
                    }
                }
            }
        }

        protected override void HandleAfterOpenView()
        {
            //监听
            for (int i = 0; i < trumps.Length; i++)
            {
                // Uses the same bound as the setter, so PAdventureInfo must be assigned before the
                // view opens; tips are registered only for filled slots.
                if (i < _PAdventureInfo.trumps.Count)
                {
                    Singleton<TipsManager>.Instance.regisetTipsByTrump(Com.Game.Module.Trump.TrumpLogic.CreateTrumpVo(_PAdventureInfo.trumps[i]), trumps[i].GetComponent<UIWidgetContainer>());
                }
            }
        }

        /// <summary>
        /// Activates the slot, then turns on as many of its seven star children as the star count.
        /// Star 3 lights stars/1 to stars/3 and hides 4 to 7; values above 7 light all seven.
        /// </summary>
        void setStars(GameObject go, uint star)
        {
            go.SetActive(true);
            List<GameObject> list = new List<GameObject>();
            list.Add(NGUITools.FindChild(go, "stars/1"));
            list.Add(NGUITools.FindChild(go, "stars/2"));
            list.Add(NGUITools.FindChild(go, "stars/3"));
            list.Add(NGUITools.FindChild(go, "stars/4"));
            list.Add(NGUITools.FindChild(go, "stars/5"));
            list.Add(NGUITools.FindChild(go, "stars/6"));
            list.Add(NGUITools.FindChild(go, "stars/7"));
            for (int i = 0; i < list.Count; i++)
            {
                list[i].SetActive(i < star);
            }
        }

        public int CurIndex
        {
            get;
            set;
        }

        public void Init()
        {
            _name = this.FindInChild<UILabel>("name");
            _guildName = this.FindInChild<UILabel>("gonghui");
            _head = this.FindInChild<UISprite>("head");
            _btn_ks = this.FindInChild<Button>("btn_ks");
            _btn_ks.onClick = OpenFire;
            Button btn = this.FindInChild<Button>("btn_close");
            btn.onClick = delegate(GameObject obj)
            {
                CloseView();
            };
            // Five slots, filled by LoadPropIconAtlasCallBack from the children kuang1/Sprite to
            // kuang5/Sprite. They share the CommonIcon atlas with the head sprite.
            trumps = new UISprite[5];
            LoadPropIconAtlasCallBack(Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon"));
        }

        public override void Destroy()
        {
            base.Destroy();
            _name = null;
            _guildName = null;
            _head = null;
            _btn_ks = null;
            trumps = null;
        }

        private void LoadPropIconAtlasCallBack(UIAtlas atlas)
        {
            _head.atlas = atlas;
            propAtlas = atlas;
            for (int i = 0; i < trumps.Length; i++)
            {
                trumps[i] = this.FindInChild<UISprite>("kuang" + (i + 1) + "/Sprite");
                trumps[i].atlas = atlas;
            }
        }

        private void OpenFire(GameObject obj)
        {
            // Clicks before any info is assigned are ignored.
            if (_PAdventureInfo == null) return;
            Singleton<TrumpChoiceControl>.Instance.OpenTurmpChoiceView(TrumpChoiceType.OnAdvance, choiceTrumpBack);
        }

        private void choiceTrumpBack()
        {
            // The adventure id is sent, and the card closed, only once the trump choice callback
            // fires.
            Singleton<AdventureMode>.Instance.ApplyAdventureDo((int)_PAdventureInfo.adventureId);
            CloseView();
        }
    }
}
