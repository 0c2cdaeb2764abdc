namespace com.game.utils
{
    /// <summary>
    /// The asset urls of the game's art.
    /// </summary>
    public class UrlUtils
    {
        /// <summary>An effect shown in the world, by its id.</summary>
        public static string GetMainEffectUrl(string id)
        {
            return "Effect/Main/" + id + ".assetbundle";
        }

        /// <summary>An effect of a skill, by its id.</summary>
        public static string GetSkillEffectUrl(string id)
        {
            return "Effect/Skill/" + id + ".assetbundle";
        }

        /// <summary>An effect shown in the UI, by its id.</summary>
        public static string GetUIEffectUrl(string id)
        {
            return "Effect/UI/" + id + ".assetbundle";
        }
    }
}
