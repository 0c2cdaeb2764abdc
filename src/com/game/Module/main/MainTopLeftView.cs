using com.game.module.test;
using UnityEngine;

namespace com.game.module.main
{
    /// <summary>
    /// The main UI's top left corner (its child "topLeft"). Its money slot (moneyObj) is where the
    /// money bar (MoneyView) stands over a screen that shows the player's money.
    /// </summary>
    public class MainTopLeftView : BaseView<MainTopLeftView>
    {
        public GameObject moneyObj;

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        protected override void Init()
        {
            moneyObj = FindChild("money");
        }
    }
}
