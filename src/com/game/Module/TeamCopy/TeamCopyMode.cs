using System.Collections.Generic;
using com.game;
using com.game.module.map;
using com.game.module.test;

namespace Com.Game.Module.TeamCopy
{
    /// <summary>
    /// The team dungeons: the maps they are played on.
    /// </summary>
    public class TeamCopyMode : BaseMode<TeamCopyMode>
    {
        public readonly List<uint> teamCopyMapIds = new List<uint>();

        /// <summary>True on the map of a team dungeon.</summary>
        public bool IsTeamCopyMap()
        {
            return teamCopyMapIds.Contains(AppMap.Instance.mapParser.MapId);
        }
    }
}
