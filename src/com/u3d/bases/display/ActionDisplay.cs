using UnityEngine;

namespace com.u3d.bases.display
{
    /// <summary>
    /// A role that acts: it walks, fights and is hit.
    /// </summary>
    public class ActionDisplay : BaseDisplay
    {
        /// <summary>How long the model shows red when hit, in seconds.</summary>
        public const float BE_ATTACKED_EFFECT_TIME = 0.2f;

        /// <summary>True while the role wears another model (a player in its pet's body).</summary>
        public bool ChangedBody;
        /// <summary>True while enemies cannot find (aim at) the role.</summary>
        public bool NoBeFind;

        /// <summary>Shows the model red for a moment: the role was hit.</summary>
        public void StartShowModelBeAttackedEffect()
        {
            if (GoCloth == null)
            {
                return;
            }
            Renderer[] renderers = GoCloth.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                renderer.material.color = Color.red;
            }
            vp_Timer.In(BE_ATTACKED_EFFECT_TIME, delegate()
            {
                foreach (Renderer renderer in renderers)
                {
                    renderer.material.color = Color.white;
                }
            });
        }
    }
}
