using System.Collections.Generic;
using System.IO;
using com.game;
using com.game.module.map;
using com.game.module.test;
using PCustomDataType;
using Proto;

namespace Com.Game.Module.TeamCopy
{
    /// <summary>
    /// The team dungeons: the maps they are played on; today's dungeons and tries (8.50), ShowTips
    /// while teams can be looked for; the requests of the team dungeon screen. Codes: 1 the list,
    /// 2 the search for a team began, 3 it ended, 9 ShowTips changed.
    /// </summary>
    public class TeamCopyMode : BaseMode<TeamCopyMode>
    {
        public readonly List<uint> teamCopyMapIds = new List<uint>();

        /// <summary>True on the map of a team dungeon.</summary>
        public bool IsTeamCopyMap()
        {
            return teamCopyMapIds.Contains(AppMap.Instance.mapParser.MapId);
        }

        public List<PTeamDungeon> dungeonList;
        public byte remainTime;
        public byte maxTime;

        public void UpdateInfo(DungeonTeamInfoMsg_8_50 msg)
        {
            dungeonList = msg.dungeonList;
            remainTime = msg.remainTime;
            maxTime = msg.maxTime;
            ShowTips = msg.open;
            DataUpdate(1);
            DataUpdate(9);
        }

        public void GetTeamCopyInfo()
        {
            MemoryStream stream = new MemoryStream();
            Module_8.write_8_50(stream);
            AppNet.gameNet.send(stream, 8, 50);
        }

        /// <summary>Looks for a team for dungeon id; type 1: alone, with strangers.</summary>
        public void Match(byte type, uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_8.write_8_51(stream, type, id);
            AppNet.gameNet.send(stream, 8, 51);
        }

        public void CancelMatch()
        {
            MemoryStream stream = new MemoryStream();
            Module_8.write_8_52(stream);
            AppNet.gameNet.send(stream, 8, 52);
        }

        public void RequestCanInvite(uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_8.write_8_53(stream, id);
            AppNet.gameNet.send(stream, 8, 53);
        }

        /// <summary>Makes a team (a room) for dungeon id; its room opens when it is made.</summary>
        public void CreateTeam(uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_8.write_8_54(stream, id);
            AppNet.gameNet.send(stream, 8, 54);
        }
    }
}
