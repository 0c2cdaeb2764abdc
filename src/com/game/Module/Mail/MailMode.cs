using System.Collections.Generic;
using System.IO;
using com.game.module.test;
using PCustomDataType;
using Proto;

namespace com.game.module.Mail
{
    /// <summary>
    /// The mail module's data: the player's mail list (MailUtil looks mails up in it), as the server
    /// last sent it (18.1). The mail button's red dot shows while a mail is unread; the main UI's
    /// notice shows from the coming of a new unread mail until the mail screen opens.
    /// </summary>
    public class MailMode : BaseMode<MailMode>
    {
        public MailListInfoVo MailListInfoVo = new MailListInfoVo();

        /// <summary>A mail's status before it is read (after, 0).</summary>
        public const byte UNREAD = 1;

        /// <summary>The DataUpdate code of a change of the list.</summary>
        public const int UPDATE_LIST = 1;

        /// <summary>True from the coming of a new unread mail until the mail screen opens.</summary>
        public bool ShowMainViewSmallIconTips;

        /// <summary>Asks the mail list (18.1), whose answer lights the tips.</summary>
        public void StartTips()
        {
            MemoryStream stream = new MemoryStream();
            Module_18.write_18_1(stream);
            AppNet.gameNet.send(stream, 18, 1);
        }

        /// <summary>Takes the server's list; an unread mail that was not in the old one is new.</summary>
        public void UpdateMailList(List<PMailBasicInfo> list)
        {
            foreach (PMailBasicInfo mail in list)
            {
                if (mail.status == UNREAD && MailUtil.findMailDataByID(mail.id) == null)
                {
                    ShowMainViewSmallIconTips = true;
                }
            }
            MailListInfoVo.MailList = list;
            DataUpdate(UPDATE_LIST);
        }

        /// <summary>Tells the server that the player read the mail id (18.2, type 1).</summary>
        public void ReadMail(uint id)
        {
            MemoryStream stream = new MemoryStream();
            Module_18.write_18_2(stream, id, 1);
            AppNet.gameNet.send(stream, 18, 2);
        }

        /// <summary>Marks the mail id read, on the server's word.</summary>
        public void SetRead(uint id)
        {
            PMailBasicInfo mail = MailUtil.findMailDataByID(id);
            if (mail != null)
            {
                mail.status = 0;
                DataUpdate(UPDATE_LIST);
            }
        }

        public override bool ShowTips
        {
            get { return MailListInfoVo.MailList.Exists(delegate(PMailBasicInfo mail) { return mail.status == UNREAD; }); }
        }
    }
}
