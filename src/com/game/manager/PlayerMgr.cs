using com.game.module.map;
using com.game.vo;
using com.u3d.bases.display.character;

namespace com.game.manager
{
    /// <summary>
    /// The players on the map, by id: the roles of AppMap's player list. A follower (a copy of a
    /// player that fights beside it for a while) is put on the map as one more player, a FollowDisplay.
    /// </summary>
    public class PlayerMgr
    {
        public static readonly PlayerMgr instance = new PlayerMgr();

        /// <summary>The vo of the player with that id on the map, or null.</summary>
        public PlayerVo getPlayer(ulong id)
        {
            PlayerDisplay display = AppMap.Instance.GetPlayer((uint)id);
            return display == null ? null : display.GetMeVoByType<PlayerVo>();
        }

        /// <summary>Shows follow, a copy of player follow.followMasterId, on the map at its X and Y.</summary>
        public void addFollow(PlayerVo follow)
        {
            FollowDisplay display = new FollowDisplay();
            display.SetVo(follow);
            AppMap.Instance.playerList.Add(display);
        }
    }
}
