using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.TeamCopy
{
    /// <summary>
    /// A team dungeon's team room, open once the player made a team (8.54). The team dungeon list
    /// does not open over it.
    /// </summary>
    public class TeamCopyMatchView : BaseView<TeamCopyMatchView>
    {
        public override string url
        {
            get { return "UI/TeamCopy/TeamCopyMatchView.assetbundle"; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
        }
    }
}
