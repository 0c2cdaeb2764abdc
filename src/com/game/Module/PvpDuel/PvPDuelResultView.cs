/*
 * Shows the result of a finished duel on the top layer. Each time it opens, it reads the result
 * message stored in PVPDuelMode and shows it with the score. Tapping "btn_ok" passes control back
 * to PVPDuelControl to end the fight.
 */
using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.PvpDuel
{
    /// <summary>
    /// The duel's result (36.9): won or lost and the score it gave. "btn_ok" ends the fight.
    /// </summary>
    public class PvPDuelResultView : BaseView<PvPDuelResultView>
    {
        public override string url
        {
            get { return "UI/PvpDuel/PvPDuelResultView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.TopLayer; }
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_ok").onClick = delegate(GameObject go) { Singleton<PVPDuelControl>.Instance.FightEnd(); };
        }

        protected override void HandleAfterOpenView()
        {
            Proto.PvpDuelBattleResultMsg_36_9 result = Singleton<PVPDuelMode>.Instance.Result;
            // A result of 1 picks the first word key. Any other value, including 0, picks the
            // second.
            FindInChild<UILabel>("result").text = LanguageManager.GetWord(result.result == 1 ? "PvPDuelResultView_100" : "PvPDuelResultView_200");
            FindInChild<UILabel>("score").text = "+" + result.score;
        }
    }
}
