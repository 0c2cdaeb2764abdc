using com.game.module.test;

namespace Com.Game.Module.Copy
{
    /// <summary>
    /// The dungeons (copies). IsRunOpenCopy is true while the player runs to a dungeon's entry to
    /// open it; the player's own walk stops that.
    /// </summary>
    public class CopyMode : BaseMode<CopyMode>
    {
        public bool IsRunOpenCopy;
    }
}
