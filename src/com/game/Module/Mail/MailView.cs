/*
 * The mail screen pools its rows. ShowList copies MailMode's list and sorts the copy. It reuses a
 * row per mail, cloning the hidden template when the pool runs short, then hides surplus rows and
 * repositions the grid. It redraws on open and on each UPDATE_LIST. A tap only sends ReadMail; the
 * row's "new" mark goes when the server's 18.2 answer calls SetRead and fires UPDATE_LIST.
 */
using System.Collections.Generic;
using com.game.module.test;
using com.game.utils;
using PCustomDataType;
using UnityEngine;

namespace com.game.module.Mail
{
    /// <summary>
    /// The mail screen: one row (0, 1...) a mail, unread first, then newest first (MailUtil), with
    /// its title, its day and an unread mark ("new"). A tap on a row reads that mail. Opening it
    /// clears the main UI's new-mail notice.
    /// </summary>
    public class MailView : BaseView<MailView>
    {
        private readonly List<GameObject> rows = new List<GameObject>();
        private UIGrid grid;
        private GameObject template;

        public override string url
        {
            get { return "UI/Mail/MailView.assetbundle"; }
        }

        protected override void Init()
        {
            rows.Clear();
            grid = FindInChild<UIGrid>("list/grid");
            template = FindChild("list/grid/item");
            // Hidden so the template never shows as a row; its clones are switched on in ShowList.
            template.SetActive(false);
            FindInChild<Button>("btn_close").onClick = delegate { CloseView(); };
        }

        protected override void HandleAfterOpenView()
        {
            MailMode.Instance.ShowMainViewSmallIconTips = false;
            ShowList();
        }

        public override void RegisterUpdateHandler()
        {
            MailMode.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            MailMode.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            if (code == MailMode.UPDATE_LIST)
            {
                ShowList();
            }
        }

        private void ShowList()
        {
            // Sorting the copy leaves MailMode's list in the order the server sent.
            List<PMailBasicInfo> mails = new List<PMailBasicInfo>(MailMode.Instance.MailListInfoVo.MailList);
            mails.Sort(MailUtil.SortMailList);
            for (int i = 0; i < mails.Count; i++)
            {
                // The pool grows one row at a time: with 5 mails and 3 rows, rows "3" and "4" are
                // cloned.
                if (i == rows.Count)
                {
                    GameObject row = NGUITools.AddChild(grid.gameObject, template);
                    row.name = i.ToString();
                    rows.Add(row);
                }
                PMailBasicInfo mail = mails[i];
                NGUITools.FindInChild<UILabel>(rows[i], "title").text = mail.title;
                NGUITools.FindInChild<UILabel>(rows[i], "time").text = TimeUtil.GetTimeYyyymmdd2(mail.sendTime);
                NGUITools.SetActive(NGUITools.FindChild(rows[i], "new"), mail.status == MailMode.UNREAD);
                // mail is declared inside the loop, so each handler reads its own mail; a reused
                // row gets a new handler on each redraw.
                NGUITools.FindInChild<Button>(rows[i], null).onClick = delegate { MailMode.Instance.ReadMail(mail.id); };
                rows[i].SetActive(true);
            }
            // With 2 mails and 5 rows, rows 2 to 4 are hidden.
            for (int i = mails.Count; i < rows.Count; i++)
            {
                rows[i].SetActive(false);
            }
            // Lays out only the rows left active.
            grid.Reposition();
        }
    }
}
