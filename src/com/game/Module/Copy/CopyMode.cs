using System.IO;
using com.game;
using com.game.module.test;
using Proto;

namespace Com.Game.Module.Copy
{
    /// <summary>
    /// The dungeons (copies). IsRunOpenCopy is true while the player runs to a dungeon's entry to
    /// open it; the player's own walk stops that. It leaves dungeons and takes the star boxes.
    /// </summary>
    public class CopyMode : BaseMode<CopyMode>
    {
        public bool IsRunOpenCopy;

        /// <summary>True when the dungeon map was opened at a stage (CopyControl.RunAndOpenCopy(copyId)).</summary>
        public bool openCopyById;

        public readonly int UPDATE_ALLSTARS_REWARD = 1;

        /// <summary>The stage group whose star box was taken last.</summary>
        public uint RewardGroupid;

        /// <summary>Leaves the dungeon the player is in (8.2).</summary>
        public void ApplyQuitCopy()
        {
            MemoryStream stream = new MemoryStream();
            Module_8.write_8_2(stream);
            AppNet.gameNet.send(stream, 8, 2);
        }

        /// <summary>Takes star box phase (1 to 3) of the stage group (8.3).</summary>
        public void ApplyGetAllstarsReward(uint groupId, byte phase)
        {
            MemoryStream stream = new MemoryStream();
            Module_8.write_8_3(stream, groupId, phase);
            AppNet.gameNet.send(stream, 8, 3);
        }

        /// <summary>The star box was taken: the dungeon map shows it open.</summary>
        public void AllstarsRewardTaken(uint groupId, byte phase)
        {
            Singleton<CopyPointMode>.Instance.SetBoxTaken(groupId, phase);
            RewardGroupid = groupId;
            DataUpdate(UPDATE_ALLSTARS_REWARD);
        }
    }
}
