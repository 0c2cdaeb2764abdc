using com.game.data;
using com.game.manager;
using com.game.module.test;
using com.game.vo;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The tip of a pet's skill, shown at (x, y) while its slot is held: the skill's name, level
    /// and what it does. It lives in the screen that holds it (init hands it the object).
    /// </summary>
    public class TrumpSkillTips : BaseView<TrumpSkillTips>
    {
        public void init(GameObject go)
        {
            CloseView();
            gameObject = go;
            go.SetActive(false);
        }

        public void clear()
        {
            CloseView();
            gameObject = null;
        }

        public void ShowNormalSkillTips(TrumpNormalSkillVo skill, float x, float y)
        {
            Show(skill.skillInfo, "Lv." + skill.lv, x, y);
        }

        public void ShowTalentSkillTips(TrumpVo trump, float x, float y)
        {
            Show(BaseDataMgr.instance.GetSysSkillBaseVo(trump.talentSkill), LanguageManager.GetWord("TrumpSkillTips_100"), x, y);
        }

        private void Show(SysSkillBaseVo skill, string level, float x, float y)
        {
            if (gameObject == null || skill == null)
            {
                return;
            }
            OpenView();
            transform.localPosition = new Vector3(x, y, 0);
            FindInChild<UILabel>("name").text = skill.name;
            FindInChild<UILabel>("level").text = level;
            FindInChild<UILabel>("desc").text = skill.desc;
        }
    }
}
