/*
 * Shows network latency as four coloured squares. Update refreshes at most once a second. It reads
 * the last delay from the LoginControl singleton, converts it to whole milliseconds and caps it at
 * 2000. As the delay grows it lights fewer squares, from four green down to none. Update relies on
 * the four sprites that Init finds.
 */
using com.game.module.login;
using com.game.module.test;
using System;
using UnityEngine;

namespace com.game.module.Ping
{
    class PingView : BaseView<PingView>
    {

        public override string url
        {
            get
            {
                return "UI/Ping/PingView.assetbundle";
            }
        }

        public override ViewLayer layerType
        {
            get
            {
                return ViewLayer.BaseLayer;
            }
        }

        public override bool isDestroy
        {
            get
            {
                return false;
            }
        }

        UISprite square1, square2, square3, square4;
        /// <summary>
        /// Channels are 0–255 values divided by 255; the colours built with three arguments get
        /// Unity's default alpha of 1.
        /// </summary>
        Color green_color = new Color(40.0f / 255, 255.0f / 255, 0);
        Color yellow_color = new Color(230f / 255, 255f / 255, 0);
        Color red_color = new Color(255f / 255, 0f, 58f / 255, 1f);
        /// <summary>
        /// Dark grey used for unlit squares.
        /// </summary>
        Color black_color = new Color(68f / 255, 68f / 255, 68f / 255, 1f);
        protected override void Init()
        {
            square1 = FindInChild<UISprite>("an/fk1");
            square2 = FindInChild<UISprite>("an/fk2");
            square3 = FindInChild<UISprite>("an/fk3");
            square4 = FindInChild<UISprite>("an/fk4");
        }

        /// <summary>
        /// Time.time of the last refresh; starting at 0 means the first refresh happens once game
        /// time passes one second.
        /// </summary>
        private float updateTime = 0.0f;
        public override void Update()
        {
            if (Time.time - updateTime > 1)
            {
                updateTime = Time.time;
                // Multiplying by 1000 treats the delay as seconds, e.g. 0.075 becomes 75 ms; the
                // uint cast drops the fraction.
                var ms = (uint)(Singleton<LoginControl>.Instance.getLastDelayTime() * 1000);
                // Caps at 2000 ms, though any value above 1000 already lights no squares.
                ms = Math.Min(ms, 2000);
                // Bands: up to 50 ms lights four green, up to 100 three green, up to 300 two
                // yellow, up to 1000 one red, and above that none; e.g. 250 ms gives two yellow
                // and two dark squares.
                if (ms <= 50)
                {
                    square1.color = green_color;
                    square2.color = green_color;
                    square3.color = green_color;
                    square4.color = green_color;
                }
                else if (50 < ms && ms <= 100)
                {
                    square1.color = green_color;
                    square2.color = green_color;
                    square3.color = green_color;
                    square4.color = black_color;
                }
                else if (100 < ms && ms <= 300)
                {
                    square1.color = yellow_color;
                    square2.color = yellow_color;
                    square3.color = black_color;
                    square4.color = black_color;
                }
                else if (300 < ms && ms <= 1000)
                {
                    square1.color = red_color;
                    square2.color = black_color;
                    square3.color = black_color;
                    square4.color = black_color;
                }
                else
                {
                    square1.color = black_color;
                    square2.color = black_color;
                    square3.color = black_color;
                    square4.color = black_color;
                }
            }
        }
    }
}
