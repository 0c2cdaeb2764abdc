/*
 * Shows a popup comparing a trump before and after a star or quality upgrade. The caller passes
 * the upgrade type and a snapshot of the old trump to OpenView. HandleAfterOpenView then plays a
 * sound and, depending on the type, fetches the upgraded trump from TrumpMode by the same id. It
 * fills both item slots, the stars, fight values and names, plus a skill panel whose presence sets
 * the background height. Init makes a click on the mask close the view and loads a background
 * effect asynchronously, and closing clears TrumpMode's stored old trump.
 */
using UnityEngine;

using com.game.module.test;
using Com.Game.Module.Manager;
using Com.Game;
using com.game.vo;
using Com.Game.Module.Tips;
using com.game.manager;
using com.game.sound;
using com.game.module.effect;
using com.game.consts;
using com.game.data;
using com.game.utils;
using Com.Game.Module;

namespace Com.Game.Module.Trump
{
    class TrumpUpView : BaseView<TrumpUpView>
    {
        private UISprite bg;
        private UIWidgetContainer mask;
        /// <summary>
        /// Chosen by OpenView. A type other than upStar or upQuality opens the popup without
        /// filling it.
        /// </summary>
        private TrumpUpType type;

        /// <summary>
        /// Snapshot of the trump before the upgrade. The upgraded state is read from TrumpMode with
        /// the same id.
        /// </summary>
        private TrumpVo trumpOldVo;

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopUILabyer; }
        }

        public override bool isShowTween
        {
            get { return true; }
        }

        public override void Destroy()
        {
            bg = null;
            trumpOldVo = null;
        }

        protected override void Init()
        {
            bg = FindInChild<UISprite>("info/background");
            mask = FindInChild<UIWidgetContainer>("mask");

            mask.onClick = delegate
            {
                CloseView();
            };

            AssetManager.Instance.LoadAsset<GameObject>(UrlUtils.GetUIEffectUrl("30017"), BgEffectCreatedCallback);
        }

        /// <summary>
        /// The mask goes on the Viewport layer. Deactivating and reactivating the root at the end
        /// runs OnEnable again on its components once the content is filled.
        /// </summary>
        protected override void HandleAfterOpenView()
        {
            SoundMgr.Instance.PlayUIAudio("3017");
            NGUITools.SetLayer(mask.gameObject, LayerMask.NameToLayer("Viewport"));

            if (type == TrumpUpType.upStar)
            {
                showViewUpStar(trumpOldVo);
            }
            else if (type == TrumpUpType.upQuality)
            {
                showViewUpQuality(trumpOldVo);
            }

            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        protected override void HandleBeforeCloseView()
        {
            base.HandleBeforeCloseView();
            Singleton<TrumpMode>.Instance.trumpVoOld = null;
        }

        /// <summary>
        /// The effect loads asynchronously, so the view's object may already be gone when the
        /// callback runs.
        /// </summary>
        private void BgEffectCreatedCallback(GameObject obj)
        {
            if (null == base.gameObject)
            {
                return;
            }
            GameObject go = NGUITools.AddChild(this.gameObject, obj);
            CommonEffectControler.DoGameObject(go, UrlUtils.GetUIEffectUrl("30017"));
            go.transform.localPosition = new Vector3(-12.5f, 200f);

            ParticleSystem[] ps = go.GetComponentsInChildren<ParticleSystem>(true);
            foreach (var p in ps)
            {
                // Particles are enlarged and sped up by 1.2. For example, a start size of 2
                // becomes 2.4.
                p.startSize *= 1.2f;
                p.startSpeed *= 1.2f;
            }
            NGUITools.SetLayer(go, LayerMask.NameToLayer("TopUI"));
        }

        public override void CloseView()
        {
            base.CloseView();
        }

        /// <summary>
        /// Both values must be set before the base OpenView, because HandleAfterOpenView reads
        /// them.
        /// </summary>
        public void OpenView(TrumpUpType type, TrumpVo oldVo)
        {
            this.type = type;
            trumpOldVo = oldVo;
            OpenView();
        }

        private void showViewUpQuality(TrumpVo oldVo)
        {
            NGUITools.FindChild(gameObject, "info/title1").SetActive(true);
            NGUITools.FindChild(gameObject, "info/title2").SetActive(false);

            // The lookup uses the id from the old snapshot, so TrumpMode must already hold the
            // upgraded trump.
            TrumpVo newVo = Singleton<TrumpMode>.Instance.GetTrumpById((uint)oldVo.Id); // 进阶后

            showBaseInfo(oldVo, newVo);

            bool isShowSkill = false;
            int skillIndex = 0;
            // Finds the first normal skill that is open after the upgrade but was closed before.
            // For example, old [open, closed] and new [open, open] gives index 1. The new list is
            // indexed with the old list's positions, so it must be at least as long.
            for (; skillIndex < oldVo.normalSkillList.Count; skillIndex++)
            {
                if (newVo.normalSkillList[skillIndex].isOpen && !oldVo.normalSkillList[skillIndex].isOpen)
                {
                    isShowSkill = true;
                    break;
                }
                if (isShowSkill)
                {
                    break;
                }
            }

            GameObject skill = NGUITools.FindChild(gameObject, "info/skill");
            skill.SetActive(isShowSkill);
            if (isShowSkill)
            {
                // With a newly opened skill the panel is shown and the background is 295 high.
                // Without one it shrinks to 212.
                bg.SetDimensions(bg.width, 295);

                TrumpNormalSkillVo nVo = newVo.normalSkillList[skillIndex];
                NGUITools.FindInChild<UILabel>(skill, "title").text = string.Format(LanguageManager.GetWord("TrumpUpView_100"), nVo.skillInfo.name);
                NGUITools.FindInChild<UILabel>(skill, "desc").text = nVo.skillInfo.desc;
                UISprite icon = NGUITools.FindInChild<UISprite>(skill, "icon");
                icon.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
                icon.spriteName = nVo.skillInfo.icon.ToString();
            }
            else
            {
                bg.SetDimensions(bg.width, 212);
            }
        }

        private void showViewUpStar(TrumpVo oldVo)
        {
            // A star upgrade always shows the talent skill panel, so the background is always the
            // taller size.
            bg.SetDimensions(bg.width, 295);

            NGUITools.FindChild(gameObject, "info/title1").SetActive(false);
            NGUITools.FindChild(gameObject, "info/title2").SetActive(true);

            TrumpVo newVo = Singleton<TrumpMode>.Instance.GetTrumpById((uint)oldVo.Id); // 进阶后

            showBaseInfo(oldVo, newVo);

            SysSkillBaseVo talentSkill = BaseDataMgr.instance.GetDataById<SysSkillBaseVo>(newVo.talentSkill);

            GameObject skill = NGUITools.FindChild(gameObject, "info/skill");
            skill.SetActive(true);
            NGUITools.FindInChild<UILabel>(skill, "title").text = LanguageManager.GetWord("TrumpUpView_200");
            // The description is formatted with the new star count.
            NGUITools.FindInChild<UILabel>(skill, "desc").text = string.Format(LanguageManager.GetWord("TrumpUpView_300"), newVo.pTrump.star);
            UISprite icon = NGUITools.FindInChild<UISprite>(skill, "icon");
            icon.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
            icon.spriteName = talentSkill.icon.ToString();
        }

        /// <summary>
        /// The left slot is drawn from the old trump's config id, and the right slot from the
        /// upgraded trump's unique id converted by long2int. Only the left slot's color border
        /// sprite is set here, from the old quality.
        /// </summary>
        private void showBaseInfo(TrumpVo oldVo, TrumpVo newVo)
        {
            GameObject item1 = NGUITools.FindChild(gameObject, "info/1");
            GameObject item2 = NGUITools.FindChild(gameObject, "info/2");

            Singleton<ItemManager>.Instance.InitItem(item1, oldVo.trumpId, ItemType.Trump);
            Singleton<ItemManager>.Instance.InitItemByUId(item2, TrumpVo.long2int(newVo.Id), ItemType.Trump);

            NGUITools.FindInChild<UISprite>(item1, "pzk").spriteName = TrumpLogic.GetTrumpColorBorder(oldVo.pTrump.quality);
            SetStars(item1, oldVo.pTrump.star);
            SetStars(item2, newVo.pTrump.star);

            NGUITools.FindInChild<UILabel>(gameObject, "info/fightValue/label1").text = string.Format(LanguageManager.GetWord("TrumpUpView_400"), oldVo.fight);
            NGUITools.FindInChild<UILabel>(gameObject, "info/fightValue/label2").text = newVo.fight.ToString();

            NGUITools.FindInChild<UILabel>(gameObject, "info/name/label1").text = TrumpLogic.GetGradeDes(oldVo.pTrump.quality, oldVo.SysTrump.name);
            NGUITools.FindInChild<UILabel>(gameObject, "info/name/label2").text = TrumpLogic.GetGradeDes(newVo.pTrump.quality, newVo.SysTrump.name);
        }

        /// <summary>
        /// Stars 1 to 7 are shown up to starnum. For example, 3 shows stars 1 to 3 and hides 4 to
        /// 7. Counts above 7 show all seven.
        /// </summary>
        private void SetStars(GameObject go, uint starnum)
        {
            for (int i = 1; i <= 7; i++)
            {
                NGUITools.FindChild(go, "stars/" + i).SetActive(starnum >= i);
            }
        }
    }
}
