using com.game;
using com.game.module.test;
using com.game.Public.Message;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.Copy
{
    /// <summary>
    /// The dungeons' replies: the player's progress (8.1, pushed by the server) and a star box taken
    /// (8.3). RunAndOpenCopy opens the dungeon map.
    /// </summary>
    public class CopyControl : BaseControl<CopyControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("2049", Fun_8_1);
            AppNet.main.addCMD("2051", Fun_8_3);
        }

        private void Fun_8_1(INetData data)
        {
            DungeonInfoMsg_8_1 msg = new DungeonInfoMsg_8_1();
            msg.read(data.GetMemoryStream());
            Singleton<CopyPointMode>.Instance.SetCopyInfo(msg.stages, msg.boxes);
        }

        private void Fun_8_3(INetData data)
        {
            DungeonStarAwardMsg_8_3 msg = new DungeonStarAwardMsg_8_3();
            msg.read(data.GetMemoryStream());
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
            Singleton<CopyMode>.Instance.AllstarsRewardTaken(msg.groupId, msg.phase);
        }

        /// <summary>
        /// Opens the dungeon map at stage copyId's chapter and points at it. run asks to walk to the
        /// dungeon's entry first; the map opens at once either way.
        /// </summary>
        public void RunAndOpenCopy(uint copyId, bool run)
        {
            Singleton<CopyMode>.Instance.openCopyById = true;
            Singleton<CopyPointMode>.Instance.selectedCopyPoint = copyId;
            Singleton<CopyView>.Instance.OpenView();
            Singleton<CopyPointView>.Instance.show(copyId);
        }

        /// <summary>Opens the dungeon map at the player's furthest chapter of that difficulty.</summary>
        public void RunAndOpenCopy(CopyType type)
        {
            Singleton<CopyMode>.Instance.openCopyById = false;
            Singleton<CopyView>.Instance.OpenView();
            Singleton<CopyPointView>.Instance.show(type);
        }
    }
}
