using System.IO;
using Assets.Scripts.com.game.module.Alchemy;
using com.game;
using com.game.manager;
using com.game.module.test;
using com.game.Public.Confirm;
using com.game.Public.Message;
using com.game.Public.LevelUpEffect;
using com.game.vo;
using com.net.interfaces;
using com.u3d.bases.display.character;
using Proto;

namespace Com.Game.Module.Role
{
    /// <summary>
    /// The role's replies: a role's stats changed (3.10: the role's id, then a list of attribute
    /// type u8 and value i32, types as PlayerBattleAttribute), the worn equipment (3.3), the
    /// player's money (3.4), the player's level (3.5: u16, whose rise shows the level-up effect),
    /// another player as others see him (3.20), the player's stamina (3.7) and the answer to a
    /// stamina buy (3.6: code u8).
    /// </summary>
    public class RoleControl : BaseControl<RoleControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("778", Fun_3_10);
            AppNet.main.addCMD("788", Fun_3_20);
            AppNet.main.addCMD("771", Fun_3_3);
            AppNet.main.addCMD("772", Fun_3_4);
            AppNet.main.addCMD("773", Fun_3_5);
            AppNet.main.addCMD("774", Fun_3_6);
            AppNet.main.addCMD("775", Fun_3_7);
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

        /// <summary>Asks for the player roleId as others see him (3.20).</summary>
        public void RequestOtherInfo(uint roleId)
        {
            MemoryStream stream = new MemoryStream();
            Module_3.write_3_20(stream, roleId);
            AppNet.gameNet.send(stream, 3, 20);
        }

        private void Fun_3_20(INetData data)
        {
            RoleOtherInfoMsg_3_20 msg = new RoleOtherInfoMsg_3_20();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
            Singleton<RoleMode>.Instance.SetOtherInfo(msg.code == 0 ? msg.info : null);
        }

        private void Fun_3_3(INetData data)
        {
            RoleEquipMsg_3_3 msg = new RoleEquipMsg_3_3();
            msg.read(data.GetMemoryStream());
            Singleton<RoleMode>.Instance.updateEquip(msg.equipList);
        }

        private void Fun_3_4(INetData data)
        {
            RoleFortuneMsg_3_4 msg = new RoleFortuneMsg_3_4();
            msg.read(data.GetMemoryStream());
            MeVo.instance.gold = msg.gold;
            MeVo.instance.diamond = msg.diamond;
            Singleton<AlchemyMode>.Instance.NeedReCheckTips = true;
            Singleton<RoleMode>.Instance.DataUpdate(Singleton<RoleMode>.Instance.UPDATE_FORTUNE);
        }

        private void Fun_3_5(INetData data)
        {
            int level = proto_util.readUShort(data.GetMemoryStream());
            bool raised = level > MeVo.instance.Level;
            MeVo.instance.Level = level;
            if (raised)
            {
                LevelUpEffect.OpenView();
                Singleton<RoleMode>.Instance.DataUpdate(Singleton<RoleMode>.Instance.PLAYER_UPGRADE_INFO);
            }
        }

        /// <summary>Asks the player whether to buy stamina with diamonds; yes sends the buy (3.6).</summary>
        public void OpenBuyVigourTips()
        {
            ConfirmMgr.Instance.ShowOkCancelAlert(LanguageManager.GetWord("RoleControl_100"), ConfirmMgr.OK_CANCEL, delegate
            {
                MemoryStream stream = new MemoryStream();
                Module_3.write_3_6(stream);
                AppNet.gameNet.send(stream, 3, 6);
            });
        }

        /// <summary>A refused stamina buy says why; a done one is followed by the stamina (3.7) and the money (3.4).</summary>
        private void Fun_3_6(INetData data)
        {
            byte code = proto_util.readUByte(data.GetMemoryStream());
            if (code != 0)
            {
                ErrorCodeManager.ShowError(code);
            }
        }

        private void Fun_3_7(INetData data)
        {
            RoleVigourMsg_3_7 msg = new RoleVigourMsg_3_7();
            msg.read(data.GetMemoryStream());
            MeVo.instance.vigour = msg.vigour;
            MeVo.instance.vigourFull = msg.vigourFull;
            Singleton<RoleMode>.Instance.DataUpdate(Singleton<RoleMode>.Instance.UPDATE_VIGOUR);
        }
    }
}
