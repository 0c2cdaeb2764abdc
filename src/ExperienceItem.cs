/*
 * Wraps one entry of the experience menu. The constructor binds its icon button, hides its check
 * mark and countdown label, and shows a red notice with the unlock level when the player is below
 * it. A click passes this wrapper to ExperienceView.ItemOnClick, so the view can read the entry's
 * type. Update polls the mode singleton that matches the type and sets the check mark, and for
 * exploration also the countdown.
 */
using UnityEngine;
using com.game.module.test;
using Com.Game.Module.Exploration;
using Com.Game.Module.Boss;
using com.game.vo;
using Com.Game.Module.SummonBoss;
using Com.Game.Module.TeamCopy;
using com.game.module.Experience;
using com.game.manager;

public class ExperienceItem
{
    GameObject gou;
    UILabel timeLab;

    public ExperienceView.ExperienceItemType type;
    public GameObject item;
    public Button btnUc;

    public ExperienceItem(ExperienceView.ExperienceItemType type, GameObject titem)
    {
        this.type = type;
        this.item = titem;
        this.btnUc = titem.FindInChild<Button>("icon");
        // The lambda captures this wrapper, so ItemOnClick receives the entry itself rather than
        // the clicked GameObject.
        this.btnUc.onClick = (obj) =>
        {
            Singleton<ExperienceView>.Instance.ItemOnClick(this);
        };

        this.gou = NGUITools.FindChild(titem, "icon/gou");
        this.timeLab = titem.FindInChild<UILabel>("time");
        // The null checks let prefabs without a mark or time label still be built. Update does not
        // repeat them, so the types it handles need those children.
        if (this.gou != null)
        {
            this.gou.SetActive(false);
        }

        if (this.timeLab != null)
        {
            this.timeLab.gameObject.SetActive(false);
        }

        //取数值表的开启等级
        int level = 0;
        // Each type reads its unlock level from the open-level table by a fixed id. A type with no
        // case keeps level 0 and so is never shown as locked unless the player's level is below
        // zero.
        switch (type)
        {
            case ExperienceView.ExperienceItemType.CLIMBTOWER:
                level = OpenLevelLimitManager.GetOpenLevel(19);
                break;
            case ExperienceView.ExperienceItemType.ADVENTURE:
                level = OpenLevelLimitManager.GetOpenLevel(20);
                break;
            case ExperienceView.ExperienceItemType.EXPLORATION:
                level = OpenLevelLimitManager.GetOpenLevel(40);
                break;
            case ExperienceView.ExperienceItemType.BOSS:
                level = OpenLevelLimitManager.GetOpenLevel(45);
                break;
            case ExperienceView.ExperienceItemType.GUARD:
                level = OpenLevelLimitManager.GetOpenLevel(47);
                break;
            case ExperienceView.ExperienceItemType.QUIZ:
                level = OpenLevelLimitManager.GetOpenLevel(49);
                break;
            case ExperienceView.ExperienceItemType.SUMMON_WEAPON_BOSS:
                level = OpenLevelLimitManager.GetOpenLevel(56);
                break;
            case ExperienceView.ExperienceItemType.SUMMON_FASHION_BOSS:
                level = OpenLevelLimitManager.GetOpenLevel(57);
                break;
            case ExperienceView.ExperienceItemType.SUMMON_FIVE_REFINE:
                level = OpenLevelLimitManager.GetOpenLevel(53);
                break;
            case ExperienceView.ExperienceItemType.PVP_DUEL:
                level = OpenLevelLimitManager.GetOpenLevel(61);
                break;
            case ExperienceView.ExperienceItemType.TEAM_COPY:
                level = OpenLevelLimitManager.GetOpenLevel(62);
                break;
        }
        // The check runs only here, and nothing hides the notice again, so an entry built while
        // locked keeps it until it is rebuilt. For an unlock level of 30, the label reads the
        // localized word followed by 30.
        if (MeVo.instance.Level < level)
        {
            UILabel lab = titem.FindInChild<UILabel>("open");
            lab.color = Color.red;
            lab.text = LanguageManager.GetWord("ExperienceItem_100") + level;
            NGUITools.SetActive(lab, true);
        }
    }

    /// <summary>
    /// Each call rereads the mode singletons, so the marks follow their current state. Types
    /// without a branch (climb tower, adventure, guard, five refine) keep the mark as the
    /// constructor left it.
    /// </summary>
    public void Update()
    {

        //勾 显示
        if (this.type == ExperienceView.ExperienceItemType.EXPLORATION)
        {
            // Remaining seconds until the exploration end stamp: with end 1000 and server time
            // 940, cdTime is 60, and the label shows that as minutes and seconds.
            int cdTime = Singleton<ExplorationMode>.Instance.endTimestamp - com.game.module.SystemData.ServerTime.Instance.Timestamp;
            //导航倒计时不为0
            if (cdTime > 0)
            {
                this.gou.SetActive(false);
                this.timeLab.gameObject.SetActive(true);
                this.timeLab.text  = com.game.utils.TimeUtil.GetTimeMmss(cdTime);
            }
            else
            {
                // Once the countdown is zero or negative, the mark follows the mode's ShowTips
                // flag and the label is hidden.
                this.gou.SetActive(Singleton<ExplorationMode>.Instance.ShowTips);
                this.timeLab.gameObject.SetActive(false);
            }
        }
        else if (this.type == ExperienceView.ExperienceItemType.BOSS)
        {
            this.gou.SetActive(Singleton<BossMode>.Instance.ShowTips);
        }
        else if (this.type ==ExperienceView.ExperienceItemType.QUIZ)
        {
            // Lit while the quiz is ready or started, which is the same condition ExperienceMode
            // checks before changing scene.
            this.gou.SetActive(Singleton<com.game.module.Quiz.QuizMode>.Instance.IsReady || Singleton<com.game.module.Quiz.QuizMode>.Instance.IsStart);
        }
        else if (this.type == ExperienceView.ExperienceItemType.PVP_DUEL)
        {
            this.gou.SetActive(Singleton<Com.Game.Module.PvpDuel.PVPDuelMode>.Instance.ShowTips);
        }
        else if (this.type == ExperienceView.ExperienceItemType.SUMMON_WEAPON_BOSS)
        {
            this.gou.SetActive(Singleton<SummonBossMode>.Instance.ShowTipsWeapon);
        }
        else if (this.type == ExperienceView.ExperienceItemType.SUMMON_FASHION_BOSS)
        {
            this.gou.SetActive(Singleton<SummonBossMode>.Instance.ShowTipsFashion);
        }
        else if (this.type == ExperienceView.ExperienceItemType.TEAM_COPY)
        {
            this.gou.SetActive(Singleton<TeamCopyMode>.Instance.ShowTips);
        }
    }

}
