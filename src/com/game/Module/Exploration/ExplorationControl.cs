/*
 * Registers the network handlers for the exploration messages and asks the server for exploration
 * info as soon as listening starts. A full-info reply replaces ExplorationMode's data. A refresh
 * reply shows an error for a nonzero code, or otherwise updates the mode's price and id list.
 */
using com.game;
using com.game.module.test;
using Proto;
using com.game.manager;
using com.game.Public.Message;
using Com.Game.Module.Trump;
using com.net.interfaces;

namespace Com.Game.Module.Exploration
{
	public class ExplorationControl:BaseControl<ExplorationControl>
	{

		protected override void NetListener ()
		{
			AppNet.main.addCMD ("2078", Fun_8_30);
			AppNet.main.addCMD ("2079", Fun_8_31);

			// The first info request is sent right after the handlers are registered, so its reply
			// has a handler waiting.
			Singleton<ExplorationMode>.Instance.ApplyExplorationInfo ();
		}

		public void Fun_8_30( INetData data )
		{
			DungeonExplorationMsg_8_30 msg = new DungeonExplorationMsg_8_30();
			msg.read(data.GetMemoryStream());
			Singleton<ExplorationMode>.Instance.updateAllData (msg);
		}

		public void Fun_8_31(INetData data)
		{
			DungeonRefreshExplorationMsg_8_31 msg = new DungeonRefreshExplorationMsg_8_31();
			msg.read(data.GetMemoryStream());
			// On failure the error is shown and the mode's data is left unchanged.
			if (msg.code != 0) {
				ErrorCodeManager.ShowError (msg.code);
			}else{
				Singleton<ExplorationMode>.Instance.updateList (msg);
			}
		}
		public void OpenView(){
			Singleton<ExplorationView>.Instance.OpenView ();
		}
	}
}
