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

        public GuideType CurrentGuideType;

        private readonly Dictionary<GuideType, GuideBase> logics = new Dictionary<GuideType, GuideBase>
        {
            { GuideType.guide27_fabaofirst, new GuideBase(() => Singleton<TrumpChoiceView>.Instance.btnGuideFabao) }
        };

        /// <summary>The guide of that type, or null.</summary>
        public GuideBase GetGuideLogic(GuideType type)
        {
            GuideBase logic;
            logics.TryGetValue(type, out logic);
            return logic;
        }
    }
}
