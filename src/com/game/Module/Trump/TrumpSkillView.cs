using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.utils;
using com.game.vo;
using Com.Game.Module.Manager;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The skills tab of the pet info: the talent skill and the three normal skills (their icon and
    /// level, a tip while held), and the pets' skill points with the time to the next one.
    /// </summary>
    public class TrumpSkillView
    {
        public TrumpVo currentTrumpVo;
        public TweenPlay tweenPlay;
        private GameObject gameObject;

        public void initView(GameObject go)
        {
            gameObject = go;
            tweenPlay = go.AddMissingComponent<TweenPlay>();
            go.SetActive(false);
        }

        public void PlayForward()
        {
            gameObject.SetActive(true);
            tweenPlay.PlayForward();
        }

        public void PlayReverse()
        {
            tweenPlay.PlayReverse();
            gameObject.SetActive(false);
        }

        /// <summary>Slot 1 shows the talent skill, slots 2 to 4 the normal skills (a locked one without level).</summary>
        public void SetPetSkill(TrumpVo vo)
        {
            currentTrumpVo = vo;
            for (int i = 1; i <= 4; i++)
            {
                GameObject slot = NGUITools.FindChild(gameObject, "skills/" + i);
                UISprite icon = NGUITools.FindInChild<UISprite>(slot, "icon");
                icon.atlas = Singleton<AtlasManager>.Instance.GetAtlas("CommonIcon");
                UILabel level = NGUITools.FindInChild<UILabel>(slot, "level");
                TrumpNormalSkillVo skill = i > 1 && i - 2 < vo.normalSkillList.Count ? vo.normalSkillList[i - 2] : null;
                SysSkillBaseVo info = i == 1 ? BaseDataMgr.instance.GetSysSkillBaseVo(vo.talentSkill) : skill == null ? null : skill.skillInfo;
                icon.spriteName = info == null ? null : info.icon.ToString();
                NGUITools.SetSpriteGray(icon, skill != null && !skill.isOpen);
                level.text = skill != null && skill.isOpen ? "Lv." + skill.lv : string.Empty;
                int index = i;
                slot.AddMissingComponent<UIWidgetContainer>().onPress = delegate(GameObject go, bool pressed)
                {
                    if (!pressed)
                    {
                        TrumpSkillTips.Instance.CloseView();
                    }
                    else if (index == 1)
                    {
                        TrumpSkillTips.Instance.ShowTalentSkillTips(currentTrumpVo, go.transform.localPosition.x, go.transform.localPosition.y + 100);
                    }
                    else if (skill != null)
                    {
                        TrumpSkillTips.Instance.ShowNormalSkillTips(skill, go.transform.localPosition.x, go.transform.localPosition.y + 100);
                    }
                };
            }
            SetPetSkillPointInfo();
        }

        public void SetPetSkillPointInfo()
        {
            NGUITools.FindInChild<UILabel>(gameObject, "point/label").text = Singleton<TrumpMode>.Instance.skillPointInfo.point.ToString();
            UpdateTimeInfo();
        }

        /// <summary>The time left to the next skill point; once it has come the countdown stops.</summary>
        public void UpdateTimeInfo()
        {
            TrumpMode mode = Singleton<TrumpMode>.Instance;
            int left = Mathf.CeilToInt(mode.skillPointInfo.countdown - (Time.time - mode.skillPointTime));
            if (left <= 0)
            {
                mode.skillPointInfo.countdown = 0;
            }
            NGUITools.FindInChild<UILabel>(gameObject, "point/time").text = left > 0 ? TimeUtil.GetTimeMmss(left) : string.Empty;
        }

        public void clear()
        {
            currentTrumpVo = null;
        }
    }
}
