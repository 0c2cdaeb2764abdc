/*
 * Reads the WeChat gift by passing the stream to the PWeixinGift already built in info.
 */
using System.IO;
using PCustomDataType;

namespace Proto
{
    /// <summary>The WeChat gift (29.17).</summary>
    public class GiftWeixinGiftMsg_29_17
    {
        public PWeixinGift info = new PWeixinGift();

        public void read(MemoryStream msdata)
        {
            info.read(msdata);
        }
    }
}
