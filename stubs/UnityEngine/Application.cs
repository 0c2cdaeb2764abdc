// Stand-in for the Unity engine: Application, assets (a blank placeholder GameObject for any
// asset, as there is no art here) and Resources.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        WindowsPlayer = 2,
        OSXEditor = 0,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>
        /// The device the player runs on: a setting, the environment variable UNITY_PLATFORM (a
        /// RuntimePlatform name such as Android) when it is set, else the desktop player.
        /// </summary>
        public static RuntimePlatform platform = Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out RuntimePlatform set) ? set : RuntimePlatform.LinuxPlayer;
        public static string version = "1.0";
        public static int targetFrameRate = 30;
        public static bool runInBackground = true;
        public static bool isPlaying = true;
        public static bool isEditor = false;
        public static string dataPath = AppContext.BaseDirectory;
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unityplayer");

        /// <summary>Set by Quit; the host ends its loop when it sees it.</summary>
        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    /// <summary>
    /// An asset bundle: there is no art here, so its main asset is a blank placeholder, holding the
    /// children that its layout file in Data/Layouts lists, if it has one.
    /// </summary>
    public class AssetBundle : Object
    {
        private GameObject asset;

        public static AssetBundle LoadFromFile(string path)
        {
            string assetName = Path.GetFileNameWithoutExtension(path);
            GameObject placeholder = new GameObject(assetName, false);
            placeholder.placeholder = true;
            placeholder.asset = true;
            // The children that the code counts without naming them: the asset's layout file
            // (Data/Layouts/{path}.txt, a child path a line), grown in its order.
            string layout = Path.Combine(Application.dataPath, "Data", "Layouts", Path.ChangeExtension(path, ".txt"));
            if (File.Exists(layout))
            {
                foreach (string child in File.ReadAllLines(layout))
                {
                    placeholder.transform.Find(child);
                }
            }
            return new AssetBundle { name = assetName, asset = placeholder };
        }

        public Object mainAsset
        {
            get { return asset; }
        }

        public T LoadAsset<T>(string assetName) where T : Object
        {
            return asset as T;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return AssetBundle.LoadFromFile(path).mainAsset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
