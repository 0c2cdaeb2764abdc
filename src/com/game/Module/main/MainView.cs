using com.game.module.test;
using com.game.vo;
using Com.Game.Module.Chat;
using Com.Game.Module.Role;
using UnityEngine;

namespace com.game.module.main
{
    /// <summary>
    /// The main UI of the world.
    /// </summary>
    public class MainView : BaseView<MainView>
    {
        public override string url
        {
            get { return "UI/Main/MainView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }

        /// <summary>Closes the menu of actions on a clicked role.</summary>
        public void CloseRoleMenu()
        {
            if (gameObject != null)
            {
                FindChild("roleMenu").SetActive(false);
            }
        }

        protected override void Init()
        {
            // The card of the last player who spoke in chat.
            FindInChild<Button>("SeeOtherInfoAlert").onClick = delegate(GameObject go)
            {
                ChatVo line = Singleton<ChatMode>.Instance.recMsgList.FindLast(vo => vo.senderId != MeVo.instance.Id);
                if (line != null)
                {
                    Singleton<SeeOtherInfoAlert>.Instance.OpenView(line.ToPlayerVo());
                }
            };
        }
    }
}
