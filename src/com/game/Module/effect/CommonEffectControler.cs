using UnityEngine;

namespace com.game.module.effect
{
    /// <summary>
    /// The component on an effect shown in the UI, that knows the effect's url. (Nothing is drawn
    /// here, so there are no particle layers to put in order above the widgets.)
    /// </summary>
    public class CommonEffectControler : MonoBehaviour
    {
        public string url;

        /// <summary>Makes go, a copy of the effect loaded from url, a UI effect: named after it, with this component.</summary>
        public static void DoGameObject(GameObject go, string url)
        {
            go.name = System.IO.Path.GetFileNameWithoutExtension(url);
            CommonEffectControler controler = NGUITools.AddMissingComponent<CommonEffectControler>(go);
            controler.url = url;
        }
    }
}
