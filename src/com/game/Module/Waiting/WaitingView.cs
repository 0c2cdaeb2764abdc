using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.Waiting
{
    /// <summary>
    /// The overlay shown while a request is out, over every window; the handler of the reply
    /// closes it. DelayOpenView is for a request sent from a button: the button takes no touches
    /// from then on, and the overlay shows only if the reply takes longer than DELAY.
    /// </summary>
    public class WaitingView : BaseView<WaitingView>
    {
        public const float DELAY = 0.5f;

        private readonly vp_Timer.Handle delayed = new vp_Timer.Handle();
        private Button button;

        public override string url
        {
            get { return "UI/Waiting/WaitingView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopLayer; }
        }

        public void DelayOpenView(Button button)
        {
            this.button = button;
            NGUITools.SetButtonEnabled(button, false);
            vp_Timer.In(DELAY, OpenView, delayed);
        }

        public override void CloseView()
        {
            delayed.Cancel();
            NGUITools.SetButtonEnabled(button, true);
            button = null;
            base.CloseView();
        }
    }
}
