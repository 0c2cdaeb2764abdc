/*
 * Opens the screen behind an experience menu entry by switching on the entry type and opening that
 * feature's view singleton. Two cases are gated: guard opens only when the player's guildId is
 * above zero, and quiz changes scene only while QuizMode is ready or started. When its gate fails,
 * each shows a localized error instead. A type with no case does nothing.
 */
using com.game.module.test;
using Com.Game.Module.Boss;
using Com.Game.Module.ClimbTower;
using Com.Game.Module.Adventure;
using Com.Game.Module.Exploration;
using Com.Game.Module.GuardShengZong;
using com.game.Public.Message;
using com.game.vo;
using Com.Game.Module.SummonBoss;
using Com.Game.Module.FiveRefine;
using Com.Game.Module.PvpDuel;
using Com.Game.Module.TeamCopy;
using com.game.manager;

namespace com.game.module.Experience
{
    public class ExperienceMode : BaseMode<ExperienceMode>
    {
        public const int UPDATE_EXPERIENCE_BTN_STATE = 1;

        /// <summary>
        /// 打开功能界面
        /// </summary>
        public void OpenExperieItem(ExperienceView.ExperienceItemType type)
        {
            switch (type)
            {
                case ExperienceView.ExperienceItemType.CLIMBTOWER:
                    // Climb tower is the only view here opened with an argument, and it is passed
                    // false.
                    Singleton<ClimbTowerView>.Instance.OpenView(false);
                    break;
                case ExperienceView.ExperienceItemType.ADVENTURE:   //冒险降妖
                    Singleton<AdventureView>.Instance.OpenView();
                    break;
                case ExperienceView.ExperienceItemType.EXPLORATION: //洞府探险
                    // Exploration opens through its control singleton rather than through a view
                    // singleton.
                    Singleton<ExplorationControl>.Instance.OpenView();
                    break;
                case ExperienceView.ExperienceItemType.BOSS:
                    Singleton<BossView>.Instance.OpenView();
                    break;
                case ExperienceView.ExperienceItemType.GUARD:
                    // A guildId of 0 or below shows the ExperienceMode_100 error instead of the
                    // guard view.
                    if (MeVo.instance.guildId > 0)
                    {
                        Singleton<GuardMainView>.Instance.OpenView();
                    }
                    else
                    {
                        MessageManager.ShowError(LanguageManager.GetWord("ExperienceMode_100"));
                    }
                    break;

                 case ExperienceView.ExperienceItemType.QUIZ:
                    // ExperienceItem.Update uses this same condition to light the quiz mark, so
                    // the entry is lit exactly when it can be entered. Entering switches the map
                    // to scene 40003.
                    if (Singleton<com.game.module.Quiz.QuizMode>.Instance.IsReady 
                        || Singleton<com.game.module.Quiz.QuizMode>.Instance.IsStart)
                    {
                        Singleton<com.game.module.map.MapMode>.Instance.changeScene(40003);
                    }
                    else
                    {
                        MessageManager.ShowError(LanguageManager.GetWord("ExperienceMode_200"));
                    }
                    break;

                case ExperienceView.ExperienceItemType.SUMMON_WEAPON_BOSS:
                    Singleton<SummonBossWeaponView>.Instance.OpenView();
                    break;

                case ExperienceView.ExperienceItemType.SUMMON_FASHION_BOSS:
                    Singleton<SummonBossFashionView>.Instance.OpenView();
                    break;

                case ExperienceView.ExperienceItemType.SUMMON_FIVE_REFINE:
                    Singleton<FiveRefineView>.Instance.OpenView();
                    break;

                case ExperienceView.ExperienceItemType.PVP_DUEL:
                    Singleton<PVPDuelView>.Instance.OpenView();
                    break;

                case ExperienceView.ExperienceItemType.TEAM_COPY:
                    Singleton<TeamCopyView>.Instance.OpenView();
                    break;
            }
        }
    }
}
