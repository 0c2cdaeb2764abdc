using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.module.test;
using com.game.vo;
using PCustomDataType;
using Proto;

namespace Com.Game.Module.Guild
{
    /// <summary>
    /// The guild's data: the pets its members rent out (rentTrumps, asked for by GetAllRents,
    /// UPDATE_ALL_RENT when they come); CheckMemberInfos asks for its members.
    /// </summary>
    public class GuildMode : BaseMode<GuildMode>
    {
        public readonly int UPDATE_ALL_RENT = 1;

        public List<PTrump> rentTrumps;

        /// <summary>Asks the server for the guild's rented pets (43.1).</summary>
        public void GetAllRents()
        {
            MemoryStream stream = new MemoryStream();
            Module_43.write_43_1(stream);
            AppNet.gameNet.send(stream, 43, 1);
        }

        public void SetAllRents(List<PTrump> list)
        {
            rentTrumps = list;
            DataUpdate(UPDATE_ALL_RENT);
        }

        /// <summary>Asks the server for the guild's members (43.2), when the player is in a guild.</summary>
        public void CheckMemberInfos()
        {
            if (MeVo.instance.guildId == 0)
            {
                return;
            }
            MemoryStream stream = new MemoryStream();
            Module_43.write_43_2(stream);
            AppNet.gameNet.send(stream, 43, 2);
        }
    }
}
