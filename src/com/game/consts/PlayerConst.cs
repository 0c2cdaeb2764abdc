using Assets.Scripts.com.game.consts;
using com.game.vo;

namespace com.game.consts
{
    /// <summary>
    /// Names of the player's properties as the UI shows them.
    /// </summary>
    public class PlayerConst
    {
        public static string getPropertyNameById(PropertyConst property)
        {
            return VoUtils.GetRoleAttr((int)property);
        }
    }
}
