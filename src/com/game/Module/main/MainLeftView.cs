/*
 * Runs the left side of the main screen: the task navigator panel, a small chat strip fed by the
 * chat model that fades on its own, and the hold-to-record voice button. Init wires the buttons
 * and builds a pool of six chat line items. RegisterUpdateHandler subscribes to task, guide and
 * chat model events, which then drive UpdateTaskGuideStatu and the ShowMsgs/ShowMainChat pair.
 * Each chat update lays the latest messages into the pool, makes the strip fully opaque and
 * restarts two named vp_Timer countdowns that dim it after 10 seconds and fade it out after 20.
 * Voice recording itself is handled by ChatView: this view only forwards press, drag and per-frame
 * updates, along with the prompt object passed in through Begin.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.com.game.module.Task;
using com.game.manager;
using com.game.module.Guide;
using com.game.module.Task;
using com.game.module.test;
using com.game.vo;
using Com.Game.Module.Chat;
using Com.Game.Module.Manager;
using Com.Game.Module.SystemSetting;
using com.u3d.bases.display.character;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using Random = System.Random;

namespace com.game.module.main
{
    public class MainLeftView : BaseView<MainLeftView>
    {
        public override ViewLayer layerType
        {
            get { return ViewLayer.NoneLayer; }
        }


        /// <summary>
        /// Whether the chat strip may show. It starts true and is reset from the system setting
        /// each time the view opens.
        /// </summary>
        private bool _chatViewShow = true;
        private Button btn_liaotian;
        private UILabel mainChatContent;
        private UIWidget mainChat;
        private Button btn_liaotian1;
        private Button btn_sound;


        /// <summary>
        /// Recording prompt and its label, supplied by Begin and passed to ChatView on every press
        /// or drag of btn_sound.
        /// </summary>
        private GameObject _soundBeginView;
        private UILabel _soundBeginLabel;

        /// <summary>
        /// Alpha the chat strip dims to 10 seconds after the last message. chatViewAphla2 is the
        /// fully hidden alpha, used when the view opens and after 20 seconds.
        /// </summary>
        private const float chatViewAphla = 0.7f;
        private const float chatViewAphla2 = 0f;
        /// <summary>
        /// Main tasks with an id below this get the delayed task-guide hint in any state; tasks at
        /// or above it get it only while they are in the accepted state.
        /// </summary>
        private const int MaxGuideTaskId = 100020;

        /// <summary>
        /// Layout cursor for ShowMsgs. Items are placed at x nextPosX and at y values that step
        /// down from startPosY. startPosY is raised for a while when the messages overflow the
        /// panel, then put back to starPosYDef.
        /// </summary>
        private float nextPosY = 0;
        public List<GameObject> msgList = new List<GameObject>();
        private float nextPosX = -145;
        private float startPosY = -62;
        private float starPosYDef = -62;
        public UIPanel MsgPannel;
        private UIScrollView chat_scroll_view;


        /// <summary>
        /// Stores the recording prompt and hides it until ChatView shows it during a recording
        /// press.
        /// </summary>
        public void Begin(GameObject beginView)
        {
            _soundBeginView = beginView;
            _soundBeginLabel = beginView.transform.FindChild("label").GetComponent<UILabel>();
            _soundBeginView.SetActive(false);
        }

        /// <summary>
        /// Forwards each frame tick to ChatView, which keeps the recording state driven by
        /// btn_sound.
        /// </summary>
        public override void Update()
        {
            ChatView.Instance.SoundUpdate();
        }

        protected override void Init()
        {
            TaskNavigator.Instance.Init(FindChild("task"));

            mainChat = FindInChild<UIWidget>("MainChat");
            mainChatContent = FindInChild<UILabel>("MainChat/wenzi1");
            btn_liaotian = FindInChild<Button>("btn_liaotian");
            btn_liaotian1 = FindInChild<Button>("MainChat/background2");
            btn_liaotian.onClick += ChatOnClick;
            btn_liaotian1.onClick += ChatOnClick;

            btn_sound = FindInChild<Button>("btn_sound");
            // The lambdas read _soundBeginView and _soundBeginLabel when the button fires, not
            // here, so Begin only has to run before the first press.
            btn_sound.onPress = (go, state) => { ChatView.Instance.RecordOnPress(go, state, _soundBeginView, _soundBeginLabel); };
            btn_sound.onDrag = (go, distance) => { ChatView.Instance.RecordOnDrag(go, distance, _soundBeginLabel); };


            MsgPannel = FindInChild<UIPanel>("MainChat/TXT");
            chat_scroll_view = MsgPannel.GetComponent<UIScrollView>();
            // Scrolling is turned off because ShowMsgs places the items itself and moves them up
            // when they overflow the clip area.
            chat_scroll_view.enabled = false;

            // The scene's zy item is the template. Five clones at the same position give a pool of
            // six chat lines, and each one forwards clicks on its content to ChatView.
            GameObject go = FindInChild<Transform>("MainChat/TXT/zy").gameObject;
            go.transform.FindChild("content").GetComponent<UIWidgetContainer>().onClick = ChatView.Instance.ContentOnClick;
            msgList.Add(go);
            for (int i = 0; i < 5; i++)
            {
                GameObject goTemp = NGUITools.AddChild(go.transform.parent.gameObject, go);
                goTemp.transform.localPosition = go.transform.localPosition;
                goTemp.transform.FindChild("content").GetComponent<UIWidgetContainer>().onClick = ChatView.Instance.ContentOnClick;
                msgList.Add(goTemp);
            }
        }

        /// <summary>
        /// Both chat buttons lead here. Every open view is closed first, then the full chat window
        /// is opened.
        /// </summary>
        private void ChatOnClick(GameObject go)
        {
            ViewManager.CloseAllView();
            Singleton<ChatControl>.Instance.OpenChatUI();
        }


        protected override void HandleAfterOpenView()
        {
            base.HandleAfterOpenView();
            // The strip is shown or hidden according to the HideMainViewChat setting. Alpha 0
            // keeps it invisible until the first chat update calls ShowMainChat.
            ChatViewShow = !Singleton<SystemSettingMode>.Instance.HideMainViewChat;
            mainChat.alpha = chatViewAphla2;

            UpdateTaskGuideStatu();
            // The task panel is hidden on maps of type bzdzzc and shown on every other map.
            FindChild("task").SetActive(AppMap.Instance.mapParser.MapVo.type != (int)EnumMapType.bzdzzc);
        }

        protected override void HandleBeforeCloseView()
        {
            // Cancels the pending dim and fade timers so their tweens do not run on this view
            // after it closes.
            vp_Timer.CancelAll("ChangeAlphaMainChat");
            vp_Timer.CancelAll("HideMianChat");
        }

        /// <summary>
        /// Works out the task-guide hint again. Any pending ShowTaskGuide is cancelled first, so
        /// repeated events leave at most one scheduled call. While a guide is showing, the hint is
        /// hidden at once. Otherwise the hint is shown 0.5 seconds later if the current main task
        /// has an id below 100020 or is in the accepted state. Example: task 100030 that is not yet
        /// accepted schedules nothing and leaves the hint as it was.
        /// </summary>
        private void UpdateTaskGuideStatu()
        { 
            TaskVo taskVo = TaskModel.Instance.CurrentMainTaskVo;
            vp_Timer.CancelAll("ShowTaskGuide");
            if (GuideModel.Instance.IsShowGuide == true)
            {
                TaskNavigator.Instance.taskGuide.SetActive(false);
            }
            else
            {
                if (taskVo != null)
                {
                    if (taskVo.TaskId < MaxGuideTaskId || taskVo.Statu == TaskStatu.StatuAccepted)
                    {
                        vp_Timer.In(0.5f, ShowTaskGuide);
                    }

                    
                }
            }
            

        }

        /// <summary>
        /// Only players below level 5 see the hint, and it stays hidden while MainTopRightView
        /// reports the pet flying. At level 5 or above, the hint's state is left as it is.
        /// </summary>
        public void ShowTaskGuide()
        {
            if (MeVo.instance.Level < 5)
                TaskNavigator.Instance.taskGuide.SetActive(!MainTopRightView.Instance.PetFlying);

        }


        /// <summary>
        /// Must be paired with CancelUpdateHandler, which removes the same three handlers.
        /// </summary>
        public override void RegisterUpdateHandler()
        {
            TaskModel.Instance.dataUpdated += TaskDataUpdate;
            GuideModel.Instance.dataUpdated += GuideDataUpdate;
            Singleton<ChatMode>.Instance.dataUpdated += ShowChatContent;
        }

        public override void CancelUpdateHandler()
        {
            TaskModel.Instance.dataUpdated -= TaskDataUpdate;
            GuideModel.Instance.dataUpdated -= GuideDataUpdate;
            Singleton<ChatMode>.Instance.dataUpdated -= ShowChatContent;
        }

        /// <summary>
        /// The null check lets the setting be stored before Init has found mainChat. After that,
        /// the setter shows or hides the strip directly.
        /// </summary>
        public bool ChatViewShow
        {
            get
            {
                return _chatViewShow;
            }
            set
            {
                _chatViewShow = value;
                if (mainChat != null)
                {
                    NGUITools.SetActive(mainChat, value);   
                }
            }
        }



        /// <summary>
        /// Chat events with any other code are ignored, and so are all chat updates while the
        /// setting has the strip switched off.
        /// </summary>
        private void ShowChatContent(object sender, int code)
        {
            if (code == Singleton<ChatMode>.Instance.UPDATE_MAIN_CHAT_CONTENT)
            {
                if (ChatViewShow)
                {
                    ShowMsgs();
                    ShowMainChat();
                }
                
            }
        }

        /// <summary>
        /// Each new message resets the countdowns: both timers are cancelled and set again. The
        /// strip stays opaque for 10 seconds after the latest message, dims to 0.7, then fades out
        /// at 20 seconds.
        /// </summary>
        private void ShowMainChat()
        {
            if (!mainChat.gameObject.activeInHierarchy)
            {
                NGUITools.SetActive(mainChat, true);
            }
            mainChat.alpha = 1f;
            vp_Timer.CancelAll("ChangeAlphaMainChat");
            vp_Timer.In(10, ChangeAlphaMainChat);
            vp_Timer.CancelAll("HideMianChat");
            vp_Timer.In(20, HideMianChat);
        }

        /// <summary>
        /// Writes the model's current chat text into the single label, then lets ShowEmotion
        /// replace the emoji codes in it.
        /// </summary>
        private void ShowMainChatEnd()
        {
            mainChatContent.text = Singleton<ChatMode>.Instance.GetChatContent();
            ShowEmotion(mainChatContent, mainChatContent.text);
        }

        private void ChangeAlphaMainChat()
        {
            // With a single loop, the sequence just plays the one-second tween from the current
            // alpha to 0.7 once.
            Sequence sequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
            sequence.Append(HOTween.To(mainChat, 1, new TweenParms().Prop("alpha", chatViewAphla, false)
                .OnComplete(HideMainChatEnd)));
            sequence.Play();
        }

        private void HideMianChat()
        {
            Sequence sequence = new Sequence(new SequenceParms().Loops(1, LoopType.Yoyo));
            // The tween's duration equals the current alpha, so the fade from the dimmed 0.7 down
            // to 0 takes 0.7 seconds.
            sequence.Append(HOTween.To(mainChat, mainChat.alpha, new TweenParms().Prop("alpha", chatViewAphla2, false)
                .OnComplete(HideMainChatEnd)));
            sequence.Play();
        }

        private void HideMainChatEnd()
        {
        }


        /// <summary>
        /// Turns emoji codes in a label into sprites. A slash reads up to the next three characters
        /// as a code. If emoDic knows the code, it is replaced in the text by five spaces and an
        /// 18x18 ChatAtlas sprite named bq plus the code plus " (1)" is placed near that gap.
        /// Otherwise the slash and the code stay as plain text.
        /// </summary>
        private void ShowEmotion(UILabel content, string cont)
        {
            List<EmotionVo> emoList = new List<EmotionVo>();
            Font font = content.trueTypeFont;
            float _vecX = 0;
            float _vecY;
            string _emoji = string.Empty;
            string _fonttest = string.Empty;
            string _fontCount = string.Empty;
            char[] conts = cont.ToCharArray();
            Vector2 x2;

            for (int i = 0; i < conts.Length; i++)
            {
                if (conts[i] == '/')
                {
                    _emoji = string.Empty;
                    // Takes three characters, or fewer when the string ends sooner. Example: in
                    // "ab/123c" the slash at index 2 reads 123, j ends at 4, and i is set to 5, so
                    // the loop goes on with c at index 6.
                    int count = conts.Length - 1 - i > 2 ? 3 : conts.Length - 1 - i;
                    int j;
                    for (j = 1; j <= count; j++)
                    {
                        _emoji = _emoji + conts[i + j];
                    }
                    i = i + j - 1;

                    if (Singleton<ChatMode>.Instance.emoDic.ContainsKey(_emoji))
                    {
                        _fonttest += "     ";
                        _fontCount += "     ";

                        // The sprite's x is the printed width of the text so far, taken modulo the
                        // label width. Its y is the label height minus the printed height minus a
                        // fixed 17.9.
                        x2 = NGUIText.CalculatePrintedSize(_fontCount);
                        _vecX = x2.x % content.width;

                        var height = content.height;
                        x2 = NGUIText.CalculatePrintedSize(_fontCount);
                        _vecY = height - x2.y - 17.9f; ;

                        x2 = NGUIText.CalculatePrintedSize(_fontCount);
                        // Only emojis whose measured text width stays within the label width get a
                        // sprite. Past that point the five spaces remain with no sprite.
                        if (x2.x <= content.width)
                        {
                            // The sprite's x is the measured end of the gap minus 19 (16 plus 3).
                            emoList.Add(new EmotionVo(new Vector3(_vecX - 16 - 3, _vecY, 0), "bq" + _emoji));
                        }
                    }
                    else
                    {
                        _fonttest = _fonttest + "/" + _emoji;
                        _fontCount = _fontCount + "/" + _emoji;
                    }
                }
                else
                {
                    _fonttest = _fonttest + conts[i];
                    _fontCount = _fontCount + conts[i];
                }
            }
            content.text = _fonttest;


            int count3 = content.transform.childCount;
            // The label's emo child is the sprite template. It is set up again on each call and
            // cloned under the label until the label has at least as many children as there are
            // emojis.
            Transform childTrs = content.transform.FindChild("emo").GetComponent<Transform>();
            UISprite _uiSprtie = childTrs.GetComponent<UISprite>();
            _uiSprtie.atlas = AtlasManager.Instance.GetAtlas("ChatAtlas");
            _uiSprtie.width = 18;
            _uiSprtie.height = 18;

            while (content.transform.childCount < emoList.Count)
            {
                Transform tempCh = ((GameObject)UnityEngine.Object.Instantiate(childTrs.gameObject, childTrs.position, childTrs.rotation)).transform;
                tempCh.parent = childTrs.transform.parent;

            }

            int vTemp = 0;
            // Walks every child of the label in order. The first emoList.Count children get an
            // emoji's position and sprite and are shown. The rest are hidden, so sprites left over
            // from a longer earlier text disappear.
            foreach (Transform ch in content.transform)
            {
                if (vTemp < emoList.Count)
                {
                    ch.localPosition = emoList[vTemp].loacalPos;
                    ch.localRotation = new Quaternion(0, 0, 0, 0);
                    ch.localScale = new Vector3(1, 1, 1);
                    ch.gameObject.SetActive(true);
                    ch.GetComponent<UISprite>().spriteName = emoList[vTemp].emoName + " (1)";
                    vTemp++;
                }
                else
                {
                    ch.gameObject.SetActive(false);
                }
            }


            return;
        }



        /// <summary>
        /// TRIGGLE_AUTO_GUIDE_TASK runs the navigator as if its button had been clicked, with a
        /// null sender. MAIN_TASK_CHANGE works out the guide hint again. Any other code is ignored.
        /// </summary>
        private void TaskDataUpdate(object sender, int code)
        {
            switch (code)
            {
                case TaskModel.TRIGGLE_AUTO_GUIDE_TASK:
                    TaskNavigator.Instance.onNavigateClicked(null);
                    break;
                case TaskModel.MAIN_TASK_CHANGE:
                    UpdateTaskGuideStatu();
                    break;
                
            }
        }


        private void GuideDataUpdate(object sender, int code)
        {
            switch (code)
            {
                case GuideModel.AUTO_GUIDE_TASK:
                    UpdateTaskGuideStatu();
                    break;
                
            }
        }


        /// <summary>
        /// Does the same as the TRIGGLE_AUTO_GUIDE_TASK case in TaskDataUpdate.
        /// </summary>
        private void AutoGuideMainTask()
        {
            TaskNavigator.Instance.onNavigateClicked(null);
        }




        /// <summary>
        /// 获取聊天消息列表
        /// </summary>
        private void ShowMsgs()
        {
            // Each entry of mainViewRecMsgList takes the next pooled item by index, so the list
            // must not hold more entries than msgList's six items. Items stack downward from
            // startPosY: each next y is the previous one minus that item's label height minus 2.
            nextPosY = startPosY;
            int count = 0;
            GameObject removeGo;
            float _contentHeight = 0;
            int index = 0;
            float LabelMsgheight = 0;
            //ngui动态计算会造成大量的晃动，这里强制设置化pannel长度有效
            chat_scroll_view.DisableSpring();
            foreach (ChatVo entity in Singleton<ChatMode>.Instance.mainViewRecMsgList)
            {
                index++;
                removeGo = msgList[count++];
                //self
                bool selfId = (1 == entity.senderId);
                //创建聊天对象设置聊天发送内容
                removeGo.gameObject.SetActive(true);
                removeGo.transform.localPosition = new Vector3(nextPosX, nextPosY, 0);
                removeGo.transform.localRotation = new Quaternion(0, 0, 0, 0);
                removeGo.transform.localScale = new Vector3(1, 1, 1);
                Singleton<ChatMode>.Instance.setChatItem(removeGo, entity);
                var labelDe = removeGo.transform.FindChild("content").GetComponent<UILabel>();
                LabelMsgheight += removeGo.GetComponent<BoxCollider>().size.y;
                nextPosY = nextPosY - labelDe.height - 2;
                // The item's bottom edge: its y minus its collider height.
                _contentHeight = removeGo.transform.localPosition.y - removeGo.GetComponent<BoxCollider>().size.y;
                // If that edge falls below the panel's clip height (clipRange.w), startPosY is
                // raised by the overflow and the whole layout runs again, so the last entry ends
                // at the clip edge. Example: with clip height 100 and the bottom at -130,
                // startPosY becomes -62 + 30 = -32 and the second run places every item 30 higher.
                // startPosY is then restored for the next call.
                if (_contentHeight < -MsgPannel.clipRange.w)
                {
                    startPosY += -MsgPannel.clipRange.w - _contentHeight;
                    ShowMsgs();
                    startPosY = starPosYDef;
                    break;

                }
            }
            // Only as many items as there are entries stay active; the other pooled items are
            // hidden.
            for (int i = 0; i < msgList.Count; i++)
            {
                var go = msgList[i];
                go.gameObject.SetActive(i < Singleton<ChatMode>.Instance.mainViewRecMsgList.Count);
            }

        }
    }
}
