/*
 * Shows a server-selection panel with three fixed slots (last-used, newest, recommended), a row of
 * page tabs, and a page of up to twelve server buttons, all filled from SelectServerMode. Init
 * wires the buttons and runs UpdateServerData once. After that, the same method runs whenever
 * SelectServerMode raises dataUpdated with the UPDATE_SERVER code. Turning a tab on sets curPage
 * and redraws the page through InitCurPath. Clicking a server button reads its id label back,
 * stores the matching ServerInfo into LoginView's Info and closes the view.
 */
using com.game.module.test;
using UnityEngine;
using System.Collections.Generic;
using System;
using com.game.manager;

namespace com.game.module.login
{
    public class SelectServerView : BaseView<SelectServerView>
    {
        private GameObject lastSVObj;
        private GameObject defaultSVObj;
        private GameObject newSVObj;
        private GameObject tabModel;
        private UIGrid grid;

        /// <summary>
        /// Twelve button slots are reused for every page, and their count sets the page size used
        /// in all the paging arithmetic below.
        /// </summary>
        GameObject[] severList = new GameObject[12];
        /// <summary>
        /// Zero-based index of the tab page being shown; UpdateServerData pulls it back when the
        /// list shrinks.
        /// </summary>
        private int curPage = 0;

        public override string url
        {
            get { return "UI/ServerList/ServerListView.assetbundle"; }
        }
        public override bool isDestroy
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reads and writes LoginView's selected server, so any assignment here is what the login
        /// screen sees.
        /// </summary>
        private ServerInfo Info
        {
            get { return LoginView.Instance.Info; }
            set { LoginView.Instance.Info = value; }
        }

        protected override void Init()
        {
			FindInChild<Button>("btn_close").onClick = delegate(GameObject obj)
			{
				CloseView();
			};
            lastSVObj = FindChild("firstList/0"); //上次进入的
            // One handler serves every server button; it relies on each button's "id" label, which
            // SetServerInfo writes.
            lastSVObj.GetComponent<Button>().onClick = SelectServer;
            newSVObj = FindChild("firstList/1");
            newSVObj.GetComponent<Button>().onClick = SelectServer;
            defaultSVObj = FindChild("firstList/2"); //推荐服
            defaultSVObj.GetComponent<Button>().onClick = SelectServer;
            for (int i = 0; i < 12;i++ )
            {
                severList[i] = FindChild("severList/" + i);
                severList[i].GetComponent<Button>().onClick = SelectServer;
            }

            grid = FindInChild<UIGrid>("left/Grid");
            tabModel = FindChild("left/Grid/0");
            // The first tab is kept only as a template to clone, so it stays hidden.
            tabModel.SetActive(false);

            // Fills the panel at once from data SelectServerMode already holds, before any
            // dataUpdated event arrives.
            UpdateServerData(null, LoginMode.Instance.UPDATE_SERVER);
        }

     
        private void OnStateChange(bool state)
        {
            if (state)
            {
                // The toggle's object name is its page index, set as i.ToString() when tabs are
                // built; the page is redrawn only when a toggle turns on.
                curPage = int.Parse(UIToggle.current.name);
                InitCurPath();
            }
        }

        private void InitCurPath()
        {
            List<int> serverIdList = SelectServerMode.Instance.serverIdList;
           
            // Every slot is hidden first so that a short last page leaves no stale servers
            // visible.
            for (int i = 0; i < severList.Length; i++)
            {
                severList[i].SetActive(false);
            }

            for (int i = 0; i < severList.Length; i++)
            {
                // With 25 ids on page 2, i=0 gives index 24, which is shown; i=1 gives 25, past
                // the list, so that slot stays hidden.
                int index = curPage *severList.Length+i;
                if (index < serverIdList.Count)
                {
                    ServerInfo servers = SelectServerMode.Instance.GetServerInfoByServerId(serverIdList[index]);

                    if (servers != null)
                    {
                        SetServerInfo(severList[i], servers);
                        severList[i].SetActive(true);
                    }
                }
            }
        }

        //选择其中一个
        void SelectServer(GameObject obj)
        {
            // Parses the id text written by SetServerInfo; a non-numeric label makes int.Parse
            // throw.
            string sid = NGUITools.FindInChild<UILabel>(obj, "id").text;
            int serverId = int.Parse(sid);

            ServerInfo server = SelectServerMode.Instance.GetServerInfoByServerId(serverId);
            if (server == null)
            {
                return;
            }
            Info = server;
            // The login screen is refreshed only when it is open.
            if (LoginView.Instance.IsOpened)
            {
                LoginView.Instance.SetCurrentServerInfo();
            }
            CloseView();
        }

        public override void RegisterUpdateHandler()
        {
            SelectServerMode.Instance.dataUpdated += UpdateServerData;
        }

        public override void CancelUpdateHandler()
        {
            SelectServerMode.Instance.dataUpdated -= UpdateServerData;
        }

        /// <summary>
        /// Any code other than UPDATE_SERVER is ignored.
        /// </summary>
        void UpdateServerData(object send, int code)
        {
            if (code == LoginMode.Instance.UPDATE_SERVER)
            {
                // Picks the shown server in this order: the current one re-read by id, then
                // LoginView.ServerId, then the default server; each step runs only if the one
                // before gave null.
                if (Info != null)
                {
                    Info = SelectServerMode.Instance.GetServerInfoByServerId(Info.Id);
                }
                if (Info == null)
                {
                    Info = SelectServerMode.Instance.GetServerInfoByServerId(LoginView.Instance.ServerId);
                }
                if (Info == null)
                {
                    Info = SelectServerMode.Instance.GetDefaultServer();
                }
                if (Info != null)
                {
                    // The last-used slot shows the chosen server; the new and recommended slots
                    // are shown only when SelectServerMode returns one.
                    SetServerInfo(lastSVObj, Info);


                    ServerInfo info = SelectServerMode.Instance.GetNewServer();
                    if (info != null)
                    {
                        SetServerInfo(newSVObj, info);
                        newSVObj.SetActive(true);
                    }
                    info = SelectServerMode.Instance.GetRecomServer();
                    if (info != null)
                    {
                        SetServerInfo(defaultSVObj, info);
                        defaultSVObj.SetActive(true);
                    }
                }

                List<int> serverIdList = SelectServerMode.Instance.serverIdList;
                // Ceiling division: 25 ids give (25 + 11) / 12 = 3 pages, and 0 ids give 0.
                int pageNumber = (serverIdList.Count + severList.Length - 1) / severList.Length;
                // Pulls curPage back to the last page when the list shrank; with no pages it is
                // left unchanged.
                if (curPage >= pageNumber && pageNumber > 0)
                {
                    curPage = pageNumber - 1;
                }

                if (serverIdList.Count > 0)
                {
                    //按钮做宽，超出的仅做隐藏，为了保证顺序
                    for (int i = Mathf.Max(pageNumber - 1, grid.transform.childCount - 1); i >= 0; i--)
                    {
                        GameObject gameObject = NGUITools.FindChild(grid.gameObject, i.ToString());
                        // Tabs left over from an earlier, longer list are hidden rather than
                        // destroyed.
                        if (i >= pageNumber)
                        {
                            gameObject.SetActive(false);
                            continue;
                        }
                        // A missing tab is cloned from the hidden template and then parented,
                        // reset and named like the existing ones.
                        if (gameObject == null)
                        {
                            gameObject = GameObject.Instantiate(tabModel) as GameObject;
                        }
                        gameObject.transform.parent = grid.transform;
                        gameObject.transform.localScale = Vector3.one;
                        gameObject.transform.localPosition = Vector3.zero;
                        gameObject.name = i.ToString();

                        // index1 and index2 are the first and last list positions on page i. For
                        // 25 ids, page 0 spans 0..11 and page 2 spans 24..24 after clamping.
                        int index1 = i * severList.Length;
                        int index2 = (i + 1) * severList.Length - 1;
                        if (index2 >= serverIdList.Count)
                        {
                            index2 = serverIdList.Count - 1;
                        }

                        UILabel numberLabele = NGUITools.FindInChild<UILabel>(gameObject, "name");
                        // A page holding one server shows a single id; otherwise the label shows
                        // the id at the last position, a dash, then the id at the first.
                        if (index2 == index1)
                        {
                            numberLabele.text = serverIdList[index1] + LanguageManager.GetWord("SelectServerView_100");
                        }
                        else
                        {
                            numberLabele.text = serverIdList[index2] + "-" + serverIdList[index1] + LanguageManager.GetWord("SelectServerView_200");
                        }
                        gameObject.GetComponent<UIToggle>().onStateChange = OnStateChange;
                        gameObject.SetActive(true);
                    }
                }
                // Re-lays out the grid after tabs are shown or hidden, then redraws the current
                // page with the possibly clamped curPage.
                grid.Reposition();
                InitCurPath();
            }
        }

        private void SetServerInfo(GameObject obj, ServerInfo info)
        {
            // The id label doubles as the key SelectServer reads back; the name and "qu" texts are
            // wrapped in the state's color format.
            NGUITools.FindInChild<UILabel>(obj, "id").text = info.Id.ToString();
            NGUITools.FindInChild<UILabel>(obj, "name").text = string.Format(info.GetStateColor(), info.Name);
            NGUITools.FindInChild<UILabel>(obj, "qu").text = string.Format(info.GetStateColor(), info.Id + LanguageManager.GetWord("SelectServerView_300"));
            NGUITools.FindInChild<UILabel>(obj, "state").text = info.ServerStateStr();
            NGUITools.FindInChild<UISprite>(obj, "icon").spriteName = info.GetIconName();
        }
    }
}
