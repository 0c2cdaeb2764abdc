/*
 * Shares to Facebook through the SDK manager, only on the English SDK builds and only for players
 * at level 20 or above. The title and image depend on the SDK, and the text depends on the share
 * type. The type is stored so that FacebookShareCallBack can ask InvestPlanControl for the
 * matching reward, so a share must come first. Without one, the enum's zero value is sent.
 */
using com.game.start;
using com.game.consts;
using com.game.vo;
using com.game;
using com.game.module.test;
using com.game.module.InvestPlan;

public class DifferentManager
{
    private FacebookShareType currType;

    public DifferentManager()
    {
        
    }

    public static DifferentManager instance = new DifferentManager();

    public void FacebookShare(FacebookShareType type)
    {
        // Low-level players get no share, and currType keeps its earlier value.
        if (MeVo.instance.Level < 20)
        {
            return;
        }
        string facebookName = string.Empty;
        string content = "https://www.facebook.com/sample.gamepage";
        // The content joins the page link and the image link with a pipe, as "page|image".
        if (AppStart.SDKType == GameConst.SDK_OFFICIAL_ENGLISH_AD || AppStart.SDKType == GameConst.SDK_CHANGYOU_ENG
            || AppStart.SDKType == GameConst.SDK_BAIDU_ENG || AppStart.SDKType == GameConst.SDK_TCL_ENG || AppStart.SDKType == GameConst.SDK_APUS_ENG)
        {
            facebookName = "Create Myth";
            content += "|http://media.example/uploads/allimg/150730/1_1354181671.png";
        }
        else if (AppStart.SDKType == GameConst.SDK_OFFICIAL_ENGLISH2)
        {
            facebookName = "Original Myth";
            content += "|http://media.example/uploads/allimg/150730/1_1354186642.png";
        }
        else if (AppStart.SDKType == GameConst.SDK_OFFICIAL_ENGLISH)
        {
            facebookName = "Scuffle Myth";
            content += "|http://media.example/uploads/allimg/150730/1_1354189333.png";
        }
        else
        {
            // Any other SDK shares nothing.
            return;
        }
        string description = string.Empty;
        // Every type other than LEVEL_UP gets the talisman text.
        if (type == FacebookShareType.LEVEL_UP)
        {
            description = "Level up again, wow! My combat power is outrageous, seems play low is impossible! Come and play with me right now.";
        }
        else
        {
            description = "Fantastic! Another talisman, Lady luck is with me, come and try our luck together!";
        }
        Main.MySDKManager.FacebookShare(facebookName, content, description);
        currType = type;
    }

    public void FacebookShareCallBack()
    {
        // The type is sent as a byte, so its underlying value must fit in 0 to 255.
        Singleton<InvestPlanControl>.Instance.GetFacebookReward((byte)currType);
    }
}
