using UnityEngine;

namespace com.game.module.effect
{
    /// <summary>
    /// The component on a shown effect's object: Clear takes the effect away.
    /// </summary>
    public class EffectControler : MonoBehaviour
    {
        public void Clear()
        {
            if (gameObject != null)
            {
                Object.Destroy(gameObject);
            }
        }
    }
}
