using System.Collections.Generic;
using com.game.manager;
using com.game.module.test;
using com.game.Public.Message;
using com.game.utils;
using com.game.vo;
using Com.Game.Module.Role;
using Com.Game.Module.Trump;
using MoPhoGames.USpeak.Core;
using UnityEngine;

namespace Com.Game.Module.Chat
{
    /// <summary>
    /// The chat window: the lines received (lines/grid, a row a line; a tap on another player's
    /// line opens his card, on a line that shows a pet the pet's card, on a voice line plays it;
    /// the main screen's lines take the same taps), the field and send button for a line on the
    /// channel (world, or private to one player), and the voice button (hold to record, drag up to
    /// cancel; a recording goes as a voice message). The voice recording runs through
    /// ChatSpeakSender and USpeak, also for the main screen's voice button.
    /// </summary>
    public class ChatView : BaseView<ChatView>
    {
        private const float MAX_RECORD_TIME = 10f;
        private const float CANCEL_DRAG = 50f;

        /// <summary>The last chunk recorded (set by ChatSpeakSender), null while nothing was.</summary>
        public byte[] CurrentSound;

        private byte chatType = ChatMode.CHAT_WORLD;
        private uint privateId;
        private string privateName;

        private UIInput input;
        private UILabel channel;
        private UIGrid grid;
        private GameObject rowModel;
        private readonly List<GameObject> rows = new List<GameObject>();

        private ChatSpeakSender sender;
        private bool recording;
        private bool cancelRecord;
        private float recordStart;
        private float dragY;
        private GameObject recordView;

        public override string url
        {
            get { return "UI/Chat/ChatView.assetbundle"; }
        }

        public override ViewLayer layerType
        {
            get { return ViewLayer.MiddleLayer; }
        }

        /// <summary>Opens on the world channel.</summary>
        public override void OpenView()
        {
            chatType = ChatMode.CHAT_WORLD;
            privateId = 0;
            base.OpenView();
        }

        /// <summary>Opens on the private channel to the player id, named name.</summary>
        public void OpenPrivateChatView(string name, uint id)
        {
            chatType = ChatMode.CHAT_PRIVATE;
            privateId = id;
            privateName = name;
            base.OpenView();
        }

        protected override void Init()
        {
            input = FindInChild<UIInput>("input");
            channel = FindInChild<UILabel>("channel");
            grid = FindInChild<UIGrid>("lines/grid");
            rowModel = FindChild("lines/grid/0");
            rows.Clear();
            rows.Add(rowModel);
            rowModel.SetActive(false);
            FindInChild<Button>("btn_send").onClick = SendOnClick;
            FindInChild<Button>("btn_close").onClick = delegate(GameObject go) { CloseView(); };
            Button sound = FindInChild<Button>("btn_sound");
            GameObject soundView = FindChild("soundBegin");
            UILabel soundLabel = FindInChild<UILabel>("soundBegin/label");
            soundView.SetActive(false);
            sound.onPress = delegate(GameObject go, bool state) { RecordOnPress(go, state, soundView, soundLabel); };
            sound.onDrag = delegate(GameObject go, Vector2 delta) { RecordOnDrag(go, delta, soundLabel); };
        }

        protected override void HandleAfterOpenView()
        {
            channel.text = chatType == ChatMode.CHAT_PRIVATE ? string.Format(LanguageManager.GetWord("ChatView_100"), privateName) : LanguageManager.GetWord("ChatView_200");
            ShowLines();
        }

        public override void RegisterUpdateHandler()
        {
            Singleton<ChatMode>.Instance.dataUpdated += DataUpdated;
        }

        public override void CancelUpdateHandler()
        {
            Singleton<ChatMode>.Instance.dataUpdated -= DataUpdated;
        }

        public override void DataUpdated(object sender, int code)
        {
            if (code == Singleton<ChatMode>.Instance.UPDATE_MAIN_CHAT_CONTENT)
            {
                ShowLines();
            }
        }

        public override void Update()
        {
            SoundUpdate();
        }

        private void ShowLines()
        {
            List<ChatVo> lines = Singleton<ChatMode>.Instance.recMsgList;
            for (int i = 0; i < Mathf.Max(lines.Count, rows.Count); i++)
            {
                if (i == rows.Count)
                {
                    GameObject row = NGUITools.AddChild(grid.gameObject, rowModel);
                    row.name = i.ToString();
                    rows.Add(row);
                }
                if (i < lines.Count)
                {
                    Singleton<ChatMode>.Instance.setChatItem(rows[i], lines[i]);
                    NGUITools.FindInChild<UIWidgetContainer>(rows[i], "content").onClick = ContentOnClick;
                }
                rows[i].SetActive(i < lines.Count);
            }
            grid.Reposition();
        }

        /// <summary>Sends the line typed, unless it is empty or looks like an advertisement.</summary>
        private void SendOnClick(GameObject go)
        {
            string text = input.value;
            if (StringUtils.isEmpty(text))
            {
                return;
            }
            if (ChatFilterUtil.isAdvertisement(text))
            {
                MessageManager.Show(LanguageManager.GetWord("ChatView_300"));
                return;
            }
            Singleton<ChatControl>.Instance.SendChat(chatType, privateId, text);
            input.value = string.Empty;
        }

        /// <summary>
        /// A tap on a chat line (its "content"): a voice line plays (its row's "sound" tweens while
        /// it plays), a line that shows a pet asks for the pet, another player's line opens his card.
        /// </summary>
        public void ContentOnClick(GameObject go)
        {
            ChatVo vo = Singleton<ChatMode>.Instance.GetChatItem(go);
            if (vo == null)
            {
                return;
            }
            if (vo.sound != null)
            {
                PlaySound(new ChatSoundGetVo { key = vo.soundKey, progress = NGUITools.FindInChild<TweenAlpha>(go.transform.parent.gameObject, "sound") });
            }
            else if (vo.trumpId != 0)
            {
                Singleton<TrumpControl>.Instance.SendGetChatTrump(vo.trumpOwner, vo.trumpId);
            }
            else if (vo.senderId != MeVo.instance.Id)
            {
                Singleton<SeeOtherInfoAlert>.Instance.OpenView(vo.ToPlayerVo());
            }
        }

        /// <summary>Plays the voice line of the key, covering one that plays unless playCover is off.</summary>
        public void PlaySound(ChatSoundGetVo getVo)
        {
            Sender.PlaySound(Singleton<ChatMode>.Instance.GetSound(getVo.key), getVo.playCover, getVo.progress);
        }

        private ChatSpeakSender Sender
        {
            get
            {
                if (sender == null)
                {
                    GameObject go = new GameObject("ChatSpeakSender");
                    go.AddComponent<USpeaker>();
                    sender = go.AddComponent<ChatSpeakSender>();
                }
                return sender;
            }
        }

        /// <summary>The voice button: pressed, recording starts and beginView shows; released, it ends.</summary>
        public void RecordOnPress(GameObject go, bool state, GameObject beginView, UILabel beginLabel)
        {
            if (state)
            {
                CurrentSound = null;
                cancelRecord = false;
                dragY = 0;
                recordView = beginView;
                recordView.SetActive(true);
                beginLabel.text = LanguageManager.GetWord("ChatView_400");
                recordStart = Time.time;
                recording = true;
                Sender.DoRecording(true);
            }
            else if (recording)
            {
                StopRecord();
            }
        }

        /// <summary>Dragging the held voice button up far enough cancels the recording.</summary>
        public void RecordOnDrag(GameObject go, Vector2 delta, UILabel beginLabel)
        {
            dragY += delta.y;
            cancelRecord = dragY > CANCEL_DRAG;
            beginLabel.text = LanguageManager.GetWord(cancelRecord ? "ChatView_500" : "ChatView_400");
        }

        /// <summary>Run every frame: a recording ends by itself after MAX_RECORD_TIME.</summary>
        public void SoundUpdate()
        {
            if (recording && Time.time - recordStart >= MAX_RECORD_TIME)
            {
                StopRecord();
            }
        }

        /// <summary>Ends the recording and sends it as a voice message, unless cancelled or nothing was recorded.</summary>
        private void StopRecord()
        {
            recording = false;
            Sender.DoRecording(false);
            recordView.SetActive(false);
            if (cancelRecord)
            {
                return;
            }
            if (CurrentSound == null)
            {
                MessageManager.Show(LanguageManager.GetWord("ChatView_600"));
                return;
            }
            Singleton<ChatControl>.Instance.SendVoice(chatType, privateId, CurrentSound);
            CurrentSound = null;
        }
    }
}
