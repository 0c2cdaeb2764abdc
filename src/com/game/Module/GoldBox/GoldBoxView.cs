/*
 * Buying gold with diamonds from this window. On open it clears the result, draws the values
 * GoldBoxMode already holds, then asks the server for fresh ones (3.42); each SetGoldBuyInfo fires
 * UPDATE_INFO and redraws them. A buy first checks the diamonds it costs, then sends 3.43 with
 * BUY_ONE or BUY_BATCH. A new crit list fires UPDATE_CRIT, which is summed into the gold won. The
 * handlers are hooked to the mode's dataUpdated in RegisterUpdateHandler and unhooked in
 * CancelUpdateHandler.
 */
using com.game.consts;
using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.GoldBox
{
    /// <summary>
    /// Buying gold: the buys left today ("times"), what one buy costs ("diam") and gives ("gold"),
    /// what a batch costs ("batchDiam"), and the gold the last buy gave, crits counted ("result").
    /// A buy asks the diamonds it costs first (GoodsConst.isDiamEnough).
    /// </summary>
    public class GoldBoxView : BaseView<GoldBoxView>
    {
        public override string url
        {
            get { return "UI/GoldBox/GoldBoxView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }

        public override bool isDestroy
        {
            get { return true; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
            // The cost is read from the mode at the tap, so it is the last one stored: diam for
            // one buy, batchDiam for a batch.
            FindInChild<Button>("btn_buy").onClick = delegate(GameObject go) { Buy(GoldBoxMode.BUY_ONE, GoldBoxMode.Instance.diam); };
            FindInChild<Button>("btn_batch").onClick = delegate(GameObject go) { Buy(GoldBoxMode.BUY_BATCH, GoldBoxMode.Instance.batchDiam); };
        }

        private void Buy(byte type, uint cost)
        {
            // With too few diamonds nothing is sent.
            if (GoodsConst.isDiamEnough((int)cost))
            {
                GoldBoxMode.Instance.ApplyBuyGold(type);
            }
        }

        protected override void HandleAfterOpenView()
        {
            // Emptied before any buy, so the label shows only a result that came during this open.
            FindInChild<UILabel>("result").text = string.Empty;
            // The cached values show at once; the answer to the request below redraws them through
            // UPDATE_INFO.
            ShowInfo();
            GoldBoxMode.Instance.ApplyGoldBuyInfo();
        }

        public override void RegisterUpdateHandler()
        {
            GoldBoxMode.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            GoldBoxMode.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            if (code == GoldBoxMode.UPDATE_INFO)
            {
                ShowInfo();
            }
            else if (code == GoldBoxMode.UPDATE_CRIT)
            {
                // Each crit multiplies the gold of one buy: with gold 1000 and crits [1, 2], got
                // is 1000 + 2000 = 3000.
                uint got = 0;
                foreach (byte crit in GoldBoxMode.Instance.GoldCritList)
                {
                    got += GoldBoxMode.Instance.gold * crit;
                }
                FindInChild<UILabel>("result").text = string.Format(LanguageManager.GetWord("GoldBoxView_200"), got);
            }
        }

        private void ShowInfo()
        {
            GoldBoxMode mode = GoldBoxMode.Instance;
            // Only the buys left appear; times is not drawn.
            FindInChild<UILabel>("times").text = string.Format(LanguageManager.GetWord("GoldBoxView_100"), mode.remainTimes);
            FindInChild<UILabel>("diam").text = mode.diam.ToString();
            FindInChild<UILabel>("gold").text = mode.gold.ToString();
            FindInChild<UILabel>("batchDiam").text = mode.batchDiam.ToString();
        }
    }
}
