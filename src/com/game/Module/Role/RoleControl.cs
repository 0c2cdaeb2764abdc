using System.IO;
using com.game;
using com.game.module.test;
using com.game.Public.LevelUpEffect;
using com.game.vo;
using com.net.interfaces;
using com.u3d.bases.display.character;
using Proto;

namespace Com.Game.Module.Role
{
    /// <summary>
    /// The role's replies: a role's stats changed (3.10: the role's id, then a list of attribute
    /// type u8 and value i32, types as PlayerBattleAttribute); the player's level (3.3: u16), whose
    /// rise shows the level-up effect.
    /// </summary>
    public class RoleControl : BaseControl<RoleControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("778", Fun_3_10);
            AppNet.main.addCMD("771", Fun_3_3);
        }

        private void Fun_3_10(INetData data)
        {
            MemoryStream msdata = data.GetMemoryStream();
            uint roleId = proto_util.readUInt(msdata);
            BaseRoleVo vo = MeVo.instance;
            if (roleId != MeVo.instance.Id)
            {
                PlayerDisplay player = AppMap.Instance.GetPlayer(roleId);
                vo = player == null ? null : player.GetVo();
            }
            int count = proto_util.readShort(msdata);
            for (int i = 0; i < count; i++)
            {
                int type = proto_util.readUByte(msdata);
                int value = (int)proto_util.readUInt(msdata);
                if (vo != null)
                {
                    vo.SetAttributeValue(type, value);
                }
            }
        }

        private void Fun_3_3(INetData data)
        {
            int level = proto_util.readUShort(data.GetMemoryStream());
            bool raised = level > MeVo.instance.Level;
            MeVo.instance.Level = level;
            if (raised)
            {
                LevelUpEffect.OpenView();
            }
        }
    }
}
