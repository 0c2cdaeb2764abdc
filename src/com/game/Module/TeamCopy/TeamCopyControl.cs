/*
 * Turns the team dungeon replies into mode updates or error tips. The list reply goes whole to
 * TeamCopyMode. The match and cancel replies pass their code to Answer, which shows the error or
 * fires the mode's DataUpdate with 2 or 3. The invite reply reports only failures. The create
 * reply opens TeamCopyMatchView on success. Both the match and the create replies close
 * WaitingView before checking their code.
 */
using com.game;
using com.game.module.test;
using com.game.Public.Message;
using Com.Game.Module.Waiting;
using com.net.interfaces;
using Proto;

namespace Com.Game.Module.TeamCopy
{
    /// <summary>
    /// The team dungeons' replies: today's dungeons (8.50), the search for a team begun (8.51) or
    /// stopped (8.52), the right to invite (8.53) and a team made (8.54, its room opens).
    /// </summary>
    public class TeamCopyControl : BaseControl<TeamCopyControl>
    {
        protected override void NetListener()
        {
            AppNet.main.addCMD("2098", Fun_8_50);
            AppNet.main.addCMD("2099", Fun_8_51);
            AppNet.main.addCMD("2100", Fun_8_52);
            AppNet.main.addCMD("2101", Fun_8_53);
            AppNet.main.addCMD("2102", Fun_8_54);
        }

        private void Fun_8_50(INetData data)
        {
            DungeonTeamInfoMsg_8_50 msg = new DungeonTeamInfoMsg_8_50();
            msg.read(data.GetMemoryStream());
            Singleton<TeamCopyMode>.Instance.UpdateInfo(msg);
        }

        private void Fun_8_51(INetData data)
        {
            DungeonTeamMatchMsg_8_51 msg = new DungeonTeamMatchMsg_8_51();
            msg.read(data.GetMemoryStream());
            // Closed before the code is checked, so the waiting screen goes away even when the
            // match fails.
            Singleton<WaitingView>.Instance.CloseView();
            Answer(msg.code, 2);
        }

        private void Fun_8_52(INetData data)
        {
            DungeonTeamCancelMsg_8_52 msg = new DungeonTeamCancelMsg_8_52();
            msg.read(data.GetMemoryStream());
            // Unlike the match reply, this one leaves WaitingView as it is.
            Answer(msg.code, 3);
        }

        private void Fun_8_53(INetData data)
        {
            DungeonTeamInviteMsg_8_53 msg = new DungeonTeamInviteMsg_8_53();
            msg.read(data.GetMemoryStream());
            // A zero code does nothing here: the mode is not told and no view opens.
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
            }
        }

        private void Fun_8_54(INetData data)
        {
            DungeonTeamCreateMsg_8_54 msg = new DungeonTeamCreateMsg_8_54();
            msg.read(data.GetMemoryStream());
            // As with a match, the waiting screen closes whether the team was made or not.
            Singleton<WaitingView>.Instance.CloseView();
            if (msg.code != 0)
            {
                ErrorCodeManager.ShowError(msg.code);
                return;
            }
            // No data from msg is passed to the room.
            Singleton<TeamCopyMatchView>.Instance.OpenView();
        }

        /// <summary>Code 0: the mode tells its views (update); else the error shows.</summary>
        private static void Answer(byte code, int update)
        {
            // Example: code 0 with update 2 fires DataUpdate(2); code 5 shows error 5 and fires
            // nothing.
            if (code != 0)
            {
                ErrorCodeManager.ShowError(code);
                return;
            }
            Singleton<TeamCopyMode>.Instance.DataUpdate(update);
        }
    }
}
