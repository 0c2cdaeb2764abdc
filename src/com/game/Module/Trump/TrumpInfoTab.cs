using UnityEngine;

namespace Com.Game.Module.Trump
{
    /// <summary>
    /// A tab of the pet info (TrumpSkillView, TrumpPropertyView): its panel shows while its tab is
    /// chosen, playing its tweens (tweenPlay) as it comes and goes.
    /// </summary>
    public class TrumpInfoTab
    {
        public TweenPlay tweenPlay;
        protected GameObject gameObject;

        public void initView(GameObject go)
        {
            gameObject = go;
            tweenPlay = go.AddMissingComponent<TweenPlay>();
            go.SetActive(false);
        }

        public void PlayForward()
        {
            gameObject.SetActive(true);
            tweenPlay.PlayForward();
        }

        public void PlayReverse()
        {
            tweenPlay.PlayReverse();
            gameObject.SetActive(false);
        }
    }
}
