/*
 * Shows a question with up to two buttons and runs the callback of the one pressed. Show stores
 * the texts and callbacks and opens the window, and HandleAfterOpenView then writes them to the
 * labels that Init found. Both buttons go through Choose, which closes the window before the
 * callback runs.
 */
using com.game.Manager;
using com.game.module.test;
using UnityEngine;

namespace com.game.Public.Confirm
{
    /// <summary>
    /// The alert window: a question and two buttons (or only the first, when the second has no
    /// text), each closing the window and running its callback.
    /// </summary>
    public class ConfirmView : BaseView<ConfirmView>
    {
        private UILabel tipsLabel;
        private UILabel okLabel;
        private UILabel cancelLabel;

        private string tips;
        private string okText;
        private string cancelText;
        private ClickCallback okCallback;
        private ClickCallback cancelCallback;

        public override string url
        {
            get { return "UI/Confirm/ConfirmView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            // HighLayer is above NoneLayer, so ViewManager.CloseAllView closes an open alert.
            get { return ViewLayer.HighLayer; }
        }

        protected override void Init()
        {
            tipsLabel = FindInChild<UILabel>("tips");
            okLabel = FindInChild<UILabel>("btn_ok/label");
            cancelLabel = FindInChild<UILabel>("btn_cancel/label");
            FindInChild<Button>("btn_ok").onClick = OkOnClick;
            FindInChild<Button>("btn_cancel").onClick = CancelOnClick;
        }

        public void Show(string tips, ClickCallback okCallback, string okText, ClickCallback cancelCallback,
            string cancelText)
        {
            // The texts and callbacks are kept in fields because the labels are filled in
            // HandleAfterOpenView, not here.
            this.tips = tips;
            this.okCallback = okCallback;
            this.okText = okText;
            this.cancelCallback = cancelCallback;
            this.cancelText = cancelText;
            OpenView();
        }

        protected override void HandleAfterOpenView()
        {
            tipsLabel.text = tips;
            okLabel.text = okText;
            cancelLabel.text = cancelText;
            // Only a null cancelText hides the second button, as ShowOkAlert passes; an empty
            // string keeps the button with a blank label.
            NGUITools.SetActive(FindChild("btn_cancel"), cancelText != null);
        }

        private void OkOnClick(GameObject go)
        {
            Choose(okCallback);
        }

        private void CancelOnClick(GameObject go)
        {
            Choose(cancelCallback);
        }

        private void Choose(ClickCallback callback)
        {
            // Closing first means a callback that shows a new alert does so after this one is
            // closed.
            CloseView();
            if (callback != null)
            {
                callback();
            }
        }
    }
}
