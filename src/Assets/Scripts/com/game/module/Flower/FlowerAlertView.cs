/*
 * Lists the flowers held in FlowerMode, one label per gift, reusing the labels made on earlier
 * openings and hiding the spare ones; the fromTips flag chosen at opening decides whether closing
 * empties FlowerMode's list.
 */
using System.Collections.Generic;
using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace Assets.Scripts.com.game.module.Flower
{
    /// <summary>
    /// The flowers received: one line (0, 1...) a gift, who sent how many. Opened from the main UI's
    /// notice, its closing marks them seen, which hides the notice.
    /// </summary>
    public class FlowerAlertView : BaseView<FlowerAlertView>
    {
        /// <summary>
        /// The labels cloned from the template, kept across openings; label i shows gift i.
        /// </summary>
        private readonly List<UILabel> lines = new List<UILabel>();
        private UIGrid grid;
        private GameObject template;
        private bool fromTips;

        public override string url
        {
            get { return "UI/Flower/FlowerAlertView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }

        public void OpenView(bool fromTips)
        {
            this.fromTips = fromTips;
            OpenView();
        }

        protected override void Init()
        {
            lines.Clear();
            grid = FindInChild<UIGrid>("grid");
            template = FindChild("grid/item");
            template.SetActive(false);
            FindInChild<Button>("btn_ok").onClick = delegate { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            List<Proto.FlowerReceiveMsg_17_1> received = FlowerMode.Instance.received;
            for (int i = 0; i < received.Count; i++)
            {
                // A new label is cloned only when the gifts outnumber the labels, so the pool
                // grows one at a time and never shrinks.
                if (i == lines.Count)
                {
                    GameObject line = NGUITools.AddChild(grid.gameObject, template);
                    line.name = i.ToString();
                    lines.Add(line.GetComponent<UILabel>());
                }
                lines[i].text = LanguageManager.GetWord("FlowerAlertView_100", received[i].name, received[i].count);
                lines[i].gameObject.SetActive(true);
            }
            // With 3 gifts and 5 labels, labels 3 and 4 are hidden.
            for (int i = received.Count; i < lines.Count; i++)
            {
                lines[i].gameObject.SetActive(false);
            }
            // Lays the grid out again after rows were shown or hidden.
            grid.Reposition();
        }

        protected override void HandleBeforeCloseView()
        {
            // Only an opening through OpenView(true) clears the gifts, which also raises
            // FlowerMode's update.
            if (fromTips)
            {
                FlowerMode.Instance.ClearReceived();
            }
        }
    }
}
