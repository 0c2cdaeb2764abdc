using com.game.data;
using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// The tip of a line-up suit, shown while its slot is held: its name and its bonus.
    /// </summary>
    public class TrumpSuitTips
    {
        public GameObject gameObect;

        public TrumpSuitTips(GameObject go)
        {
            gameObect = go;
        }

        public void SetAcitve(bool value)
        {
            gameObect.SetActive(value);
        }

        public void show(SysTrumpSuit suit)
        {
            NGUITools.FindInChild<UILabel>(gameObect, "name").text = suit.name;
            NGUITools.FindInChild<UILabel>(gameObect, "desc").text = suit.desc;
            SetAcitve(true);
        }

        public void hide()
        {
            SetAcitve(false);
        }

        public void destroy()
        {
            gameObect = null;
        }
    }
}
