// Stand-in for the English Android store wrapper: there is no store here, so it holds no purchases
// and an inventory query finds none to hand to payCallback.
using System;
using LitJson;

namespace Assets.Plugins.SDKManager
{
    public class EngAndroidSDKManager
    {
        private static readonly EngAndroidSDKManager instance = new EngAndroidSDKManager();

        /// <summary>Called with each purchase the store still holds.</summary>
        public Action<JsonData> payCallback;

        public static EngAndroidSDKManager GetInstance()
        {
            return instance;
        }

        public void QueryInventory()
        {
        }
    }
}
