using System;
using System.Collections.Generic;
using com.game.module.test;
using UnityEngine;

namespace com.game.module.Guide
{
    /// <summary>
    /// The guide's pointer: an arrow over the button the running guide points at, following it
    /// while the view is open (hidden while there is none). Closing it ends the guide.
    /// </summary>
    public class GuideView : BaseView<GuideView>
    {
        private Func<Button> target;

        public override string url
        {
            get { return "UI/Guide/GuideView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopLayer; }
        }

        /// <summary>Starts pointing at the button that target gives.</summary>
        public void Show(Func<Button> target)
        {
            this.target = target;
            Singleton<GuideModel>.Instance.IsShowGuide = true;
            OpenView();
        }

        public override void Update()
        {
            Button button = target == null ? null : target();
            GameObject arrow = FindChild("arrow");
            arrow.SetActive(button != null);
            if (button != null)
            {
                arrow.transform.position = button.transform.position;
            }
        }

        protected override void HandleBeforeCloseView()
        {
            target = null;
            Singleton<GuideModel>.Instance.IsShowGuide = false;
            Singleton<GuideModel>.Instance.DataUpdate(GuideModel.AUTO_GUIDE_TASK);
        }

        /// <summary>The main UI's buttons that a button flying in pushes aside, with the place each goes to.</summary>
        public readonly Dictionary<GameObject, Vector3> moveButtons = new Dictionary<GameObject, Vector3>();
    }
}
