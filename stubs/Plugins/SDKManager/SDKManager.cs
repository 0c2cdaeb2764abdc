// Stand-in for the platform SDK wrapper (sign-in, payment and telemetry). No SDK is here: it records
// what the game asks of it, signs no one in and never reports a payment as paid.
using System;
using System.Collections.Generic;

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
    }
}
