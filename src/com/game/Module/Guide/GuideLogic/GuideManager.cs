/*
 * Maps guide type numbers to GuideBase objects whose button getters run only when called, so the
 * views they read need not exist when the table is built. GetGuideLogic looks a guide up by type.
 */
using System.Collections.Generic;
using Com.Game.Module.Trump;
using com.game.module.test;

namespace com.game.module.Guide.GuideLogic
{
    /// <summary>
    /// The guides by type, and the one that runs now (CurrentGuideType).
    /// </summary>
    public class GuideManager
    {
        public static readonly GuideManager Instance = new GuideManager();

        public int CurrentGuideType;

        /// <summary>
        /// Each lambda runs on every GuideView.Update, so a button that is still null just hides
        /// the arrow for that frame.
        /// </summary>
        private readonly Dictionary<int, GuideBase> logics = new Dictionary<int, GuideBase>
        {
            { GuideType.guide27_fabaofirst, new GuideBase(() => Singleton<TrumpChoiceView>.Instance.btnGuideFabao) },
            { GuideType.TEAMCOPY, new GuideBase(() => Singleton<Com.Game.Module.Copy.CopyPointView>.Instance.btn_box1) },
            { GuideType.TASK_LEVEL, new GuideBase(() => Singleton<com.game.module.main.MainTopRightView>.Instance.btnLilian) }
        };

        /// <summary>The guide of that type, or null.</summary>
        public GuideBase GetGuideLogic(int type)
        {
            GuideBase logic;
            // For an unknown type, such as GuideType.None (0), logic stays null and that null is
            // returned.
            logics.TryGetValue(type, out logic);
            return logic;
        }
    }
}
