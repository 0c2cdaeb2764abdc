// Stand-in for the platform SDK wrapper: the channel ids a build can be made for.
namespace Assets.Plugins.SDKManager
{
    public class SDKChannelConstants
    {
        public const int SDK_NONE = 0;
    }
}
