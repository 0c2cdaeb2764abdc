// Stand-in for the platform SDK wrapper: the channel ids a build can be made for.
namespace Assets.Plugins.SDKManager
{
    public class SDKChannelConstants
    {
        public const int SDK_NONE = 0;

        // Taiwan channels: the official site, Google Play and the App Store.
        public const int SDK_OFFICIAL_TW = 1;
        public const int SDK_GOOGLEPLAY_TW = 2;
        public const int SDK_OFFICIAL_IOS_TW = 3;

        // English channels.
        public const int SDK_OFFICIAL_ENGLISH = 11;
        public const int SDK_OFFICIAL_ENGLISH2 = 12;
        public const int SDK_OFFICIAL_ENGLISH_AD = 13;
        public const int SDK_CHANGYOU_ENG = 14;
        public const int SDK_BAIDU_ENG = 15;
        public const int SDK_TCL_ENG = 16;
        public const int SDK_APUS_ENG = 17;

        // Tencent's store (Yingyongbao).
        public const int SDK_YINGYONGBAO = 21;

        // The 360 store.
        public const int SDK_360 = 22;
    }
}
