/*
 * Makes the local player's pet talk each frame. On city maps it uses city lines. Elsewhere it uses
 * hurt lines while the player is alive below 30 percent of max HP, and dead lines at zero HP or
 * less. With Hp 1000, hurt lines start below 300.
 */
using UnityEngine;
using com.game.data;
using com.u3d;
using com.u3d.bases.display.controler;
using com.game.module.map;
using com.game.utils;
using com.game.module.test;
using com.game.vo;

namespace com.u3d.bases.controller
{
    public class PetSpeakController : AiControllerBase
    {
		public PetSpeakController()
		{
		}

        void Update()
        {
            if (Singleton<MapControl>.Instance.CurMapVo.type == (int)MapType.MAP_CITY)
            {
                if (MeVo.instance.MyPetDisplay != null)
                {
                    MeVo.instance.MyPetDisplay.SpeakCityWords();
                }
            }
            else
            {
                if (MeVo.instance.CurHp > 0 && MeVo.instance.CurHp < (int)(MeVo.instance.Hp * 0.3f) && MeVo.instance.MyPetDisplay != null)
                {
                    MeVo.instance.MyPetDisplay.SpeakBadHurtWords();
                }

                if (MeVo.instance.CurHp <= 0 && MeVo.instance.MyPetDisplay != null)
                {
                    MeVo.instance.MyPetDisplay.SpeakDeadWords();
                }
            }
        }
    }
}
