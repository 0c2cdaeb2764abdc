using com.game.module.test;

namespace Com.Game.Module.Arena
{
    /// <summary>
    /// The arena's window (the main UI's arena button); the close button closes it.
    /// </summary>
    public class ArenaView : BaseView<ArenaView>
    {
        public override string url
        {
            get { return "UI/Arena/ArenaView.assetbundle"; }
        }

        /// <summary>Opens the arena on its main page.</summary>
        public void OpenArenaMainView()
        {
            OpenView();
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
        }
    }
}
