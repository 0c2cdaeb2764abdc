using UnityEngine;

namespace com.game.module.effect
{
    /// <summary>
    /// Effects on role models.
    /// </summary>
    public class ModelEffectManager
    {
        /// <summary>Sets the alpha of every material of the model and its children.</summary>
        public static void ChangeAlpha(GameObject model, float alpha)
        {
            foreach (Renderer renderer in model.GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material material in renderer.materials)
                {
                    Color color = material.color;
                    color.a = alpha;
                    material.color = color;
                }
            }
        }

        /// <summary>Tints every material of the model and its children with color (its alpha kept).</summary>
        public static void ShowSpriteColorEffect(GameObject model, Color color)
        {
            foreach (Renderer renderer in model.GetComponentsInChildren<Renderer>(true))
            {
                foreach (Material material in renderer.materials)
                {
                    material.color = new Color(color.r, color.g, color.b, material.color.a);
                }
            }
        }
    }
}
