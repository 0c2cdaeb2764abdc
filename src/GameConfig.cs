/*
 * Keeps global settings in static properties that only this class can set: one method fills the
 * function mode, Google pay mode and quick time check from numbered key/value pairs, and the other
 * derives the money pay mode.
 */
using com.game;
using com.game.consts;
using System.Collections.Generic;

public class GameConfig
{
    public static MONEY_PAY_MODE Money_Pay_MODE { get; private set; }
    public static GOOGLE_PAY_MODE G_PAY_MODE { get; private set; }

    /// <summary>
    /// 功能模式选择
    /// 0 3rd party
    /// 1 default
    /// </summary>
    public static FUNCTION_MODE FuncMode { get; private set; }

    /// <summary>
    /// 快速选择时间，访问服务器是否有问题，打开时是否是作弊，网络是否断开
    /// </summary>
    public static bool IsOpenQuickTimeCheck { get; private set; }   

    /// <summary>
    /// Unknown keys are skipped and a repeated key keeps its last value; int.Parse throws on a
    /// non-numeric val, so later entries are not applied.
    /// </summary>
    public static void setKeyStringDic(List<PCustomDataType.PKeyString> item)
    {
        foreach (PCustomDataType.PKeyString var in item)
        {
            switch (var.key)
            {
                case 100:
                    FuncMode = (FUNCTION_MODE)(int.Parse(var.val));
                    break;
                case 101:
                    G_PAY_MODE = (GOOGLE_PAY_MODE)(int.Parse(var.val));
                    break;
                case 200:
                    // Any nonzero number turns the check on, so "2" gives true and only "0" gives
                    // false.
                    IsOpenQuickTimeCheck = int.Parse(var.val) == 0 ? false : true;
                    break;
            }
        }
    }

    /// <summary>
    /// The channel checks come first, so the English version only decides the mode when none of the
    /// three channels match.
    /// </summary>
    public static void initMoneyMode()
    {
        if (Main.MySDKManager.SDKType == Assets.Plugins.SDKManager.SDKChannelConstants.SDK_GOOGLEPLAY_TW)
        {
            Money_Pay_MODE = MONEY_PAY_MODE.GooglePay;
        }else if (Main.MySDKManager.SDKType == Assets.Plugins.SDKManager.SDKChannelConstants.SDK_OFFICIAL_IOS_TW)
        {
            Money_Pay_MODE = MONEY_PAY_MODE.IOS;
        }else if (Main.MySDKManager.SDKType == Assets.Plugins.SDKManager.SDKChannelConstants.SDK_OFFICIAL_TW)
        {
            Money_Pay_MODE = MONEY_PAY_MODE.Other;
        }
        else if(GameConst.IsEnglishVer())
        {
            Money_Pay_MODE = MONEY_PAY_MODE.MOB_EN;
        }else
        {
            Money_Pay_MODE = MONEY_PAY_MODE.NORMAL;
        }
    }
}
