using com.game.manager;
using com.game.module.test;
using UnityEngine;

namespace Com.Game.Module.Manager
{
    /// <summary>
    /// The UI's sprite atlases by name, each loaded once from UI/Atlas/{name}.assetbundle.
    /// </summary>
    public class AtlasManager : Singleton<AtlasManager>
    {
        public UIAtlas GetAtlas(string name)
        {
            UIAtlas atlas = null;
            AssetManager.Instance.LoadAsset<GameObject>("UI/Atlas/" + name + ".assetbundle", delegate(GameObject asset)
            {
                atlas = asset.GetComponent<UIAtlas>();
            });
            return atlas;
        }
    }
}
