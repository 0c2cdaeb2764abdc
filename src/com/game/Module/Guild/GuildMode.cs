using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.module.test;
using PCustomDataType;
using Proto;

namespace Com.Game.Module.Guild
{
    /// <summary>
    /// The guild's data: the pets its members rent out (rentTrumps, asked for by GetAllRents,
    /// UPDATE_ALL_RENT when they come).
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
    }
}
