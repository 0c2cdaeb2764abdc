/*
 * Puts a trap into the scene. AddScript attaches a plain BaseControler and a TrapController to the
 * root, then gives the TrapController the TrapVo and the base controller. Unless the trap's
 * configured type is 3, it also requests the trap's effect, and when that effect object is created
 * the callback hands it to the TrapController. Dispose lets the TrapController release its
 * resources before the base teardown runs.
 */
using com.game.vo;

namespace com.u3d.bases.display.character
{
    using com.game.module.effect;
    using com.game.utils;
    using com.u3d.bases.controller;
    using com.u3d.bases.display.controler;
    using com.u3d.bases.display.vo;
    using UnityEngine;

    public class TrapDisplay : ActionDisplay
    {
        /// <summary>
        /// Set in AddScript. It stays null if the object already had a BaseControler.
        /// </summary>
        private TrapController _trapController;

        public TrapDisplay()
        {
        }

        public TrapVo GetTrapVo()
        {
            return base.Vo as TrapVo;
        }

        protected override void AddScript(GameObject go)
        {
            // Nothing is added when a BaseControler is already present, so repeated calls create
            // no duplicates.
            if (go.GetComponent<BaseControler>() == null)
            {
                base.Controller = go.AddComponent<BaseControler>();
                base.Controller.Me = this;
                this._trapController = NGUITools.AddMissingComponent<TrapController>(go);
                this._trapController.trapVo = this.GetTrapVo();
                this._trapController.SetCenterController(base.Controller);
                // Traps of type 3 get no effect, but they still get both controllers and the
                // collider.
                if (this.GetTrapVo().SysTrapVo.type != 3)
                {
                    this.AddDisplay(go);
                }
                this.BoxCollider = base.GoCloth.GetComponent<BoxCollider>();
            }
        }

        private void AddDisplay(GameObject go)
        {
            TrapVo trapVo = this.GetTrapVo();

            // The effect is cached and destroyed automatically. delay is in milliseconds, so 500
            // gives 0.5 seconds.
            com.game.module.effect.Effect effect = new Effect()
            {
                URL = UrlUtils.GetMainEffectUrl(trapVo.SysTrapVo.res.ToString()),
                Target = go,
                NeedCache = true,
                AutoDestroy = true,
                CreatedCallback = EffectCreateCallback,
                DelayTime = (float)trapVo.SysTrapVo.delay / 1000f
            };
            EffectMgr.Instance.CreateSkillEffect(effect);
        }

        private void EffectCreateCallback(GameObject obj)
        {
            this._trapController.SetEffectGameObject(obj);
        }

        public override void Dispose()
        {
            if (this._trapController != null)
            {
                this._trapController.Dispose();
            }
            base.Dispose();
        }

        public TrapController trapController
        {
            get
            {
                return this._trapController;
            }
        }

        protected override string SortingLayer
        {
            get
            {
                return "Player";
            }
        }
    }
}
