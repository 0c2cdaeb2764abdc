/*
 * Holds one tab: its title, the UIToggle that selects it and the view it shows; the constructor
 * stores all three unchanged.
 */
using System;
using com.game.module.test;

namespace com.game.module.PrimordialSpirit
{
    public class TabItem
    {
        public String title;
        public UIToggle tabBtn;
        public IView view;

        public TabItem(String title, UIToggle tabBtn, IView view)
        {
            this.title = title;
            this.tabBtn = tabBtn;
            this.view = view;
        }
    }
}
