/*
 * Shows a titled block of text in the HighLayer and hands control back through an optional
 * callback when dismissed. ShowWindow stores the title, text and callback in fields, then opens
 * the view. HandleAfterOpenView copies the stored strings into the labels once the view is open.
 * Init attaches the close handler to the button.
 */
using com.game.Manager;
using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace com.game.Public.Rules
{
    /// <summary>
    /// The rules window: a title and a text, closed by its button (which then runs the callback
    /// given, if any). ShowWindow(id) shows the rules of game function id (the word Rules_{id}).
    /// </summary>
    public class RulesView : BaseView<RulesView>
    {
        private string title;
        private string content;
        private ClickCallback closeCallback;

        public static RulesView instance
        {
            get { return Instance; }
        }

        public override string url
        {
            get { return "UI/Rules/RulesView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.HighLayer; }
        }

        public void ShowWindow(int id, ClickCallback closeCallback = null)
        {
            // The title is always the shared word RulesView_100; only the text depends on id, e.g.
            // id 3 reads the word Rules_3.
            ShowWindow(LanguageManager.GetWord("RulesView_100"), LanguageManager.GetWord("Rules_" + id), closeCallback);
        }

        public void ShowWindow(string title, string content, ClickCallback closeCallback)
        {
            this.title = title;
            this.content = content;
            // All three fields must be stored before OpenView, because HandleAfterOpenView reads
            // them.
            this.closeCallback = closeCallback;
            OpenView();
        }

        protected override void Init()
        {
            FindInChild<Button>("btn_close").onClick = CloseOnClick;
        }

        protected override void HandleAfterOpenView()
        {
            FindInChild<UILabel>("title").text = title;
            FindInChild<UILabel>("content").text = content;
        }

        private void CloseOnClick(GameObject go)
        {
            // Closing first means the callback runs with this window already shut.
            CloseView();
            if (closeCallback != null)
            {
                closeCallback();
            }
        }
    }
}
