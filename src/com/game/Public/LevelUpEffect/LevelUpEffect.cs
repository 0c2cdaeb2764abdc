/*
 * Shows a level-up banner from its asset bundle on the top UI layer. Init puts three tweens on the
 * LevelUp child: a fade-in, a shrink from five times size, and a delayed fade-out. OpenView builds
 * a new view on every call.
 */
using UnityEngine;
using com.game.module.test;

namespace com.game.Public.LevelUpEffect
{
    public class LevelUpEffect : SimpleView
    {
        override public string url
        {
            get { return "UI/LevelUp/LevelUp.assetbundle"; }
        }

        override public ViewLayer layerType
        {
            get { return ViewLayer.TopUILabyer; }
        }

        private TweenAlpha tween1;
        private TweenScale tween2;
        private TweenAlpha tween3;
        public EventDelegate hideEvent;

        override protected void Init()
        {
            GameObject root = FindChild("LevelUp");
            tween1 = root.AddComponent<TweenAlpha>();
            tween1.duration = 0.3f;
            tween1.style = UITweener.Style.Once;
            tween1.method = UITweener.Method.EaseInOut;
            tween1.from = 0;
            tween1.to = 1;

            tween2 = root.AddComponent<TweenScale>();
            tween2.duration = 0.3f;
            tween2.style = UITweener.Style.Once;
            tween2.method = UITweener.Method.EaseInOut;
            tween2.from = new Vector3(5f,5f);
            tween2.to = new Vector3(1,1);

            tween3 = root.AddComponent<TweenAlpha>();
            tween3.duration = 0.3f;
            // The fade-out has a 2.5 s delay and a 0.3 s duration, so it ends about 2.8 s after
            // the tweens start; the other two tweens end at 0.3 s.
            tween3.delay = 2.5f;
            tween3.style = UITweener.Style.Once;
            tween3.method = UITweener.Method.EaseInOut;
            tween3.from = 1;
            tween3.to = 0;
            tween3.OnEnd.Add(hideEvent);
        }

        public static void OpenView(){
            var view = new LevelUpEffect();
            // hideEvent must be set before Init runs, because Init adds the delegate held at that
            // moment to tween3's end list. Setting view to null drops the lambda's reference after
            // Clear.
            view.hideEvent = new EventDelegate(()=>{
                view.Clear();
                view = null;
            });
            view.buildView();
        }

    }
}
