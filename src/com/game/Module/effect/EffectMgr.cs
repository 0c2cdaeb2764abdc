using com.game.manager;
using com.game.utils;
using UnityEngine;

namespace com.game.module.effect
{
    /// <summary>
    /// Shows effects in the world: loads the effect's asset, puts a copy at a place or on a target
    /// it follows, and takes it away when it has played (a looped one stays until removed).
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
            GameObject effect = Create(id, null, pos, autoDestroy, finish);
            effect.transform.position = pos;
        }

        /// <summary>Shows effect id on target, following it at offset.</summary>
        public void CreateMainFollowEffect(string id, GameObject target, Vector3 offset, bool isLoop, EffectCallback finish = null, EffectLoadCallback loaded = null)
        {
            GameObject effect = Create(id, target.transform, offset, !isLoop, finish);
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

        private GameObject Create(string id, Transform parent, Vector3 offset, bool autoDestroy, EffectCallback finish)
        {
            GameObject effect = null;
            AssetManager.Instance.LoadAsset<GameObject>(UrlUtils.GetMainEffectUrl(id), delegate(GameObject asset)
            {
                effect = (GameObject)Object.Instantiate(asset);
                effect.name = "effect_" + id;
            });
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
    }
}
