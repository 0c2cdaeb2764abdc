// Stand-in for the platform SDK wrapper: what the game hands the store for one payment.
namespace Assets.Plugins.SDKManager
{
    public class SDKPayData
    {
        public int amount;
        public string serverId;
        public string serverName;
        public string productId;
        public string zoneId;
        public string roleId;
        public string roleName;
        public string productNum;
        public string productName;
        public string extInfo;
        public string extInfo2;
        public string channel;
    }
}
