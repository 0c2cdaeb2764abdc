/*
 * Shows a task marker effect above an NPC. Setting EffectId hides the old effect and, for a
 * positive id, creates a new one at a height taken from the child box collider and the cloth
 * scale. Display must be set before a positive id is assigned.
 */
using System;
using com.u3d.bases.display;
using com.game.module.effect;
using UnityEngine;
using Object = UnityEngine.Object;

public class TaskNpcEffect :MonoBehaviour
{
    private int effectId = 0;

    public BaseDisplay Display
    {
        get;
        set;
    }

    public int EffectId
    {
        get { return effectId; }
        set
        {
            // If the id is unchanged or there is no child collider, the state stays as it is, so a
            // later set can still apply.
            if (effectId == value)
            {
                return;
            }

            BoxCollider addBoxCollider = transform.GetComponentInChildren<BoxCollider>();
            if (addBoxCollider == null)
            {
                return;
            }

            this.effectId = value;
            OnDestroy();
            if (effectId > 0)
            {
                Vector3 gopos = new Vector3();
                // For example, a collider with center y 1 and size y 2 and a cloth scale of 1.5
                // gives (1 + 1) * 1.5 + 0.5 = 3.5.
                gopos.y = (addBoxCollider.center.y + addBoxCollider.size.y * 0.5f) * Display.GoCloth.transform.localScale.y + 0.5f;
                EffectMgr.Instance.CreateMainFollowEffect(effectId.ToString(), gameObject, gopos, true, null, EffectCreateCallback, true, false, true);
            }

        }
    }

    private GameObject effect;
    private void EffectCreateCallback(GameObject effectObj)
    {
        // Kept so the next change or destroy can hide it.
        effect = effectObj;
    }

    private void OnDestroy()
    {
        if (effect != null)
        {
            effect.SetActive(false);
            effect = null;
        }
    }
}
