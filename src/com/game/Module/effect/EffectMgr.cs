using System.Collections.Generic;
using com.game.manager;
using com.game.module.test;
using com.game.utils;
using com.u3d.bases.controller;
using UnityEngine;

namespace com.game.module.effect
{
    /// <summary>
    /// Shows effects in the world and on the UI: loads the effect's asset, puts a copy at a place or
    /// on a target it follows, and takes it away when it has played (a looped one stays until removed).
    /// </summary>
    public class EffectMgr
    {
        /// <summary>How long an effect plays; the art that would say so is not here.</summary>
        public const float EFFECT_TIME = 1f;

        public delegate void EffectCallback();

        public delegate void EffectLoadCallback(GameObject effect);

        public static readonly EffectMgr Instance = new EffectMgr();

        /// <summary>Shows effect id at a world position.</summary>
        public void CreateMainEffect(string id, Vector3 pos, bool autoDestroy = true, EffectCallback finish = null)
        {
            GameObject effect = Create(UrlUtils.GetMainEffectUrl(id), "effect_" + id, null, pos, autoDestroy, finish);
            effect.transform.position = pos;
        }

        /// <summary>
        /// Shows effect id on target, following it at offset. needCache: its asset stays loaded
        /// (AssetManager keeps every asset); onUI: drawn on the UI layer; show false: made hidden.
        /// </summary>
        public void CreateMainFollowEffect(string id, GameObject target, Vector3 offset, bool isLoop, EffectCallback finish = null, EffectLoadCallback loaded = null,
            bool needCache = false, bool onUI = false, bool show = true)
        {
            GameObject effect = Create(UrlUtils.GetMainEffectUrl(id), "effect_" + id, target.transform, offset, !isLoop, finish);
            if (onUI)
            {
                NGUITools.SetLayer(effect, LayerMask.NameToLayer("UI"));
            }
            effect.SetActive(show);
            if (loaded != null)
            {
                loaded(effect);
            }
        }

        /// <summary>
        /// Shows effect id at pos, turned angle degrees about the vertical, after delay seconds; a
        /// looped one (isLoop) stays until its EffectControler clears it. loaded gets the object made.
        /// needCache: its asset stays loaded (AssetManager keeps every asset).
        /// </summary>
        public void CreateMainEffect(string id, Vector3 pos, bool isLoop, EffectCallback finish, bool needCache, float angle, float delay, EffectLoadCallback loaded)
        {
            Effect effect = new Effect();
            effect.URL = UrlUtils.GetMainEffectUrl(id);
            effect.BasePosition = pos;
            effect.EulerAngles = new Vector3(0f, angle, 0f);
            effect.AutoDestroy = !isLoop;
            effect.NeedCache = needCache;
            effect.DelayTime = delay;
            effect.CreatedCallback = delegate(GameObject go)
            {
                if (finish != null)
                {
                    vp_Timer.In(EFFECT_TIME, delegate() { finish(); });
                }
                if (loaded != null)
                {
                    loaded(go);
                }
            };
            CreateSkillEffect(effect);
        }

        /// <summary>
        /// Shows effect after its DelayTime: on its Target at Offset (following it), else at
        /// BasePosition plus Offset; turned by EulerAngles, sized by Zoom, with an EffectControler.
        /// An AutoDestroy effect goes once played. Its CreatedCallback gets the object made.
        /// </summary>
        public void CreateSkillEffect(Effect effect)
        {
            if (effect.DelayTime > 0f)
            {
                float delay = effect.DelayTime;
                effect.DelayTime = 0f;
                vp_Timer.In(delay, delegate() { CreateSkillEffect(effect); });
                return;
            }
            GameObject go = null;
            AssetManager.Instance.LoadAsset<GameObject>(effect.URL, delegate(GameObject asset)
            {
                go = (GameObject)Object.Instantiate(asset);
                go.name = System.IO.Path.GetFileNameWithoutExtension(effect.URL);
            });
            if (go == null)
            {
                return;
            }
            if (go.GetComponent<EffectControler>() == null)
            {
                go.AddComponent<EffectControler>();
            }
            if (effect.Target != null)
            {
                go.transform.SetParent(effect.Target.transform, false);
                go.transform.localPosition = effect.Offset;
            }
            else
            {
                go.transform.position = effect.BasePosition + effect.Offset;
            }
            go.transform.rotation = Quaternion.Euler(effect.EulerAngles.x, effect.EulerAngles.y, effect.EulerAngles.z);
            go.transform.localScale = go.transform.localScale * effect.Zoom;
            if (effect.AutoDestroy)
            {
                Object.Destroy(go, EFFECT_TIME);
            }
            if (effect.CreatedCallback != null)
            {
                effect.CreatedCallback(go);
            }
        }

        private GameObject Create(string url, string name, Transform parent, Vector3 offset, bool autoDestroy, EffectCallback finish)
        {
            GameObject effect = null;
            AssetManager.Instance.LoadAsset<GameObject>(url, delegate(GameObject asset)
            {
                effect = (GameObject)Object.Instantiate(asset);
                effect.name = name;
            });
            made.RemoveAll(go => go == null);
            made.Add(effect);
            if (parent != null)
            {
                effect.transform.SetParent(parent, false);
                effect.transform.localPosition = offset;
            }
            if (autoDestroy || finish != null)
            {
                vp_Timer.In(EFFECT_TIME, delegate()
                {
                    if (autoDestroy)
                    {
                        Object.Destroy(effect);
                    }
                    if (finish != null)
                    {
                        finish();
                    }
                });
            }
            return effect;
        }

        /// <summary>The effects made by Create that may still be shown, for RemoveEffect.</summary>
        private readonly List<GameObject> made = new List<GameObject>();

        /// <summary>
        /// Shows UI effect id at pos on the top layer of the UI; it goes once played, then finish
        /// runs. loaded gets the object made. needCache: its asset stays loaded (AssetManager keeps
        /// every asset).
        /// </summary>
        public void CreateUIEffect(string id, Vector3 pos, EffectCallback finish = null, bool needCache = false, EffectLoadCallback loaded = null)
        {
            GameObject effect = Create(UrlUtils.GetUIEffectUrl(id), "effect_" + id, ViewManager.GetLayer(ViewLayer.TopLayer), pos, true, finish);
            if (loaded != null)
            {
                loaded(effect);
            }
        }

        /// <summary>Takes away the shown effects of that name: destroys them, or with destroy false hides them.</summary>
        public void RemoveEffect(string name, bool destroy)
        {
            foreach (GameObject effect in made.ToArray())
            {
                if (effect == null || effect.name != name)
                {
                    continue;
                }
                if (destroy)
                {
                    Object.Destroy(effect);
                    made.Remove(effect);
                }
                else
                {
                    effect.SetActive(false);
                }
            }
        }

        /// <summary>Takes away the skill effects shown on the role of owner.</summary>
        public void Clear(SkillController owner)
        {
            foreach (EffectControler effect in owner.GetComponentsInChildren<EffectControler>(true))
            {
                effect.Clear();
            }
        }
    }
}
