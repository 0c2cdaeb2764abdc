using com.game.module.test;

namespace Assets.Scripts.com.game.module.Role.Role
{
    /// <summary>
    /// The role screen (the player's worn equipment and stats). The forge asks whether it is open,
    /// to take over the equipment that is selected there.
    /// </summary>
    public class RoleView : BaseView<RoleView>
    {
        public override string url
        {
            get { return "UI/Role/RoleView.assetbundle"; }
        }
    }
}
