/*
 * Shows the five-element trial's energy and its five stages. Opening the view closes the
 * experience view, draws the energy the mode already holds and asks FiveRefineMode for the stages.
 * The stages are drawn only when the mode answers with UPDATE_REFINE_INFO, and the energy is
 * redrawn on UPDATE_ENERGY. The view reacts only while its handler is registered, and it destroys
 * its five items on close.
 */
using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.FiveRefine
{
    /// <summary>
    /// The five-element trial's screen: the energy ("energy", out of 200) and the five stages, one
    /// FiveRefineItem on each of "items/1".."items/5". Opening it asks for the trial's stages.
    /// </summary>
    public class FiveRefineView : BaseView<FiveRefineView>
    {
        public override string url
        {
            get { return "UI/FiveRefine/FiveRefineView.assetbundle"; }
        }

        public override ViewType viewType
        {
            get { return ViewType.CityView; }
        }

        private readonly FiveRefineItem[] items = new FiveRefineItem[5];

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
            for (int i = 0; i < items.Length; i++)
            {
                // Slot i holds stage i + 1, so "items/1" is index 0.
                items[i] = NGUITools.AddMissingComponent<FiveRefineItem>(FindChild("items/" + (i + 1)));
            }
        }

        public override void RegisterUpdateHandler()
        {
            FiveRefineMode.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            FiveRefineMode.Instance.dataUpdated -= DataUpdated;
        }

        protected override void HandleAfterOpenView()
        {
            Singleton<ExperienceView>.Instance.CloseView();
            ShowEnergy();
            FiveRefineMode.Instance.RequestRefineInfo();
        }

        public override void DataUpdated(object sender, int code)
        {
            if (code == FiveRefineMode.Instance.UPDATE_ENERGY)
            {
                ShowEnergy();
            }
            else if (code == FiveRefineMode.Instance.UPDATE_REFINE_INFO)
            {
                FiveRefineMode mode = FiveRefineMode.Instance;
                for (int i = 0; i < items.Length; i++)
                {
                    // Each item is reset before Set, so every redraw starts from a clean item.
                    // Stage i + 1 takes the i-th entry of both RefineMonsterIds and RefineMapIds,
                    // so each list needs at least five entries.
                    items[i].Init();
                    items[i].Set(i + 1, mode.RefineMonsterIds[i], mode.GetRefineInfo(mode.RefineMapIds[i]));
                }
            }
        }

        protected override void HandleBeforeCloseView()
        {
            foreach (FiveRefineItem item in items)
            {
                // Slots that were never filled are skipped.
                if (item != null)
                {
                    item.Destroy();
                }
            }
        }

        private void ShowEnergy()
        {
            FindInChild<UILabel>("energy").text = FiveRefineMode.Instance.CurEnergy + "/" + FiveRefineMode.MaxEnergy;
        }
    }
}
