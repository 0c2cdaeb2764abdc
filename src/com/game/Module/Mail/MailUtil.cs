/*
 * Mail list helpers: a comparison for sorting mail entries, and a lookup by id over the list held
 * by the MailMode singleton.
 */
using PCustomDataType;
using com.game.module.test;

namespace com.game.module.Mail
{
    public class MailUtil
    {
        public static int SortMailList(PCustomDataType.PMailBasicInfo x, PCustomDataType.PMailBasicInfo y)
        {
            // Entries with status 1 sort ahead of entries with status 0, whatever their send
            // times.
            if (x.status == 1 && y.status == 0)
            {
                return -1;
            }
            else if (y.status == 1 && x.status == 0)
            {
                return 1;
            }

            // When status does not decide the order, later send times come first: x.sendTime 100
            // and y.sendTime 200 give 100, so x goes after y.
            return (int) (y.sendTime - x.sendTime);
        }

        public static PCustomDataType.PMailBasicInfo findMailDataByID(uint id)
        {
            var mailListInfoVo = Singleton<MailMode>.Instance.MailListInfoVo;

            // Linear scan that returns the first entry whose id matches, or null if none does.
            for (int i = 0; i < mailListInfoVo.MailList.Count; i++)
            {
                var mailInfo = mailListInfoVo.MailList[i];

                if (mailInfo.id == id)
                {
                    return mailInfo;
                }
            }

            return null;
        }
    }
}
