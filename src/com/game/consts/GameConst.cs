using Assets.Plugins.SDKManager;

namespace com.game.consts
{
    /// <summary>
    /// The channels of the English builds, and whether this build is one.
    /// </summary>
    public class GameConst
    {
        public const int SDK_OFFICIAL_ENGLISH = SDKChannelConstants.SDK_OFFICIAL_ENGLISH;
        public const int SDK_OFFICIAL_ENGLISH2 = SDKChannelConstants.SDK_OFFICIAL_ENGLISH2;
        public const int SDK_OFFICIAL_ENGLISH_AD = SDKChannelConstants.SDK_OFFICIAL_ENGLISH_AD;
        public const int SDK_CHANGYOU_ENG = SDKChannelConstants.SDK_CHANGYOU_ENG;
        public const int SDK_BAIDU_ENG = SDKChannelConstants.SDK_BAIDU_ENG;
        public const int SDK_TCL_ENG = SDKChannelConstants.SDK_TCL_ENG;
        public const int SDK_APUS_ENG = SDKChannelConstants.SDK_APUS_ENG;

        /// <summary>True when the build's SDK channel is one of the English channels.</summary>
        public static bool IsEnglishVer()
        {
            int sdkType = Main.MySDKManager.SDKType;
            return sdkType == SDK_OFFICIAL_ENGLISH || sdkType == SDK_OFFICIAL_ENGLISH2 || sdkType == SDK_OFFICIAL_ENGLISH_AD
                || sdkType == SDK_CHANGYOU_ENG || sdkType == SDK_BAIDU_ENG || sdkType == SDK_TCL_ENG || sdkType == SDK_APUS_ENG;
        }

        /// <summary>True when the build sells in the English version's pay mode (prices in US dollars).</summary>
        public static bool IsEngMob()
        {
            return GameConfig.Money_Pay_MODE == MONEY_PAY_MODE.MOB_EN;
        }
    }
}
