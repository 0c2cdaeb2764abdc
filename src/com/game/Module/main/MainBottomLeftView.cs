using com.game.module.test;

namespace com.game.module.main
{
    /// <summary>
    /// The main UI's bottom left corner. The dungeon map sets its flags: RoleLocked off when the map
    /// closes, HitMapPoint when the player closes the dungeon screen.
    /// </summary>
    public class MainBottomLeftView : BaseView<MainBottomLeftView>
    {
        public bool RoleLocked;
        public bool HitMapPoint;
    }
}
