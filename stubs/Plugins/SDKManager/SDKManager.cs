// Stand-in for the platform SDK wrapper (sign-in, payment and telemetry). No SDK is here: it records
// what the game asks of it, signs no one in and answers every payment unpaid (only a test's own call
// to answersPaid makes it answer paid).
using System;
using System.Collections.Generic;
using LitJson;

namespace Assets.Plugins.SDKManager
{
    public class SDKManager
    {
        public static readonly SDKManager instance = new SDKManager();

        /// <summary>
        /// The channel the build is for (one of SDKChannelConstants): a setting, taken from the
        /// environment variable SDK_TYPE when it is set.
        /// </summary>
        public int SDKType = int.TryParse(Environment.GetEnvironmentVariable("SDK_TYPE"), out int type) ? type : SDKChannelConstants.SDK_NONE;

        /// <summary>What the game reported, one line a call, for whoever runs the stand-in to read.</summary>
        public readonly List<string> reports = new List<string>();

        public void CommitTecentMidInfo()
        {
            reports.Add("CommitTecentMidInfo");
        }
    
        /// <summary>Called with the answer to each payment: retCode "0" paid, anything else unpaid.</summary>
        public Action<JsonData> payCallback;

        /// <summary>False: every payment is answered unpaid. Only a test sets it.</summary>
        public bool answersPaid;

        /// <summary>Asks the store to take a payment; the answer goes to payCallback at once.</summary>
        public void SDKPay(SDKPayData data)
        {
            reports.Add("SDKPay " + data.productId + " " + data.amount);
            JsonData answer = new JsonData();
            answer["retCode"] = answersPaid ? "0" : "1";
            answer["saveNum"] = data.productNum;
            answer["channel"] = data.channel;
            answer["extdata"] = data.extInfo;
            answer["productid"] = data.productId;
            answer["token"] = "";
            if (payCallback != null)
            {
                payCallback(answer);
            }
        }

        /// <summary>The channel's own payment page: there is none here.</summary>
        public void OtherPay()
        {
            reports.Add("OtherPay");
        }

        /// <summary>The server's answer to a receipt, handed back to the store.</summary>
        public void PayFeedback(string json)
        {
            reports.Add("PayFeedback " + json);
        }

        /// <summary>The store's product codes the game sells.</summary>
        public void SetGoodsCode(string json)
        {
            reports.Add("SetGoodsCode " + json);
        }

        /// <summary>A post to the player's social page: nothing is posted here.</summary>
        public void FacebookShare(string name, string content, string description)
        {
            reports.Add("FacebookShare " + name);
        }

        /// <summary>The player's score (here his level) for the channel's board.</summary>
        public void SDKUploadScore(string type, string score)
        {
            reports.Add("SDKUploadScore " + type + " " + score);
        }

        /// <summary>The player's entry into the world: his role as JSON.</summary>
        public void SDKEnterScene(string json)
        {
            reports.Add("SDKEnterScene " + json);
        }
    }
}
