/*
 * Wraps AssetManager for two patterns: loading a batch of assets with one completion callback, and
 * loading a model plus an optional texture and joining them. LoadUnit keeps two loaded flags that
 * its callbacks share and capture; whichever load finishes last invokes the callback.
 * ConnectModelAndMap copies the model unless it came from the cache, then setModelTexture puts the
 * texture on the first material of a skinned renderer.
 */
using com.game.data;
using System.Collections.Generic;
using UnityEngine;
using com.game.utils;

namespace com.game.manager
{
	//对资源进行批量加载
	public class BatchLoader
	{
		//加载资源
		public static void Load(List<string> urls, BatchLoadCallback callback)
		{
			// The counter is shared by every completion lambda. The callback fires when the count
			// reaches urls.Count, so an empty list never fires it.
			int loadedCount= 0;
			for (int i = 0; i<urls.Count; i++)
			{
				AssetManager.Instance.LoadAsset<GameObject> (urls [i], (obj) => {
					loadedCount++;
					if(urls.Count == loadedCount)
					{
						callback();
					}
				});
			}
		}
			
		//加载模型
		public static void LoadUnit(string modelUrl, string mapUrl, LoadAssetFinish<GameObject> callback)
		{
			// A null URL counts as already loaded. If both URLs are null no branch runs, and the
			// callback is never called.
			bool modelUrlLoaded = (modelUrl == null);
			bool mapUrlLoaded = (mapUrl == null);

			bool needInstantiate = true;
			GameObject model = null;
			Texture map = null;
			if(modelUrl != null)
			{
				GameObject modelCache = AssetManager.Instance.TryGetCache(modelUrl);
				if(modelCache != null)
				{
					// A cached model is passed on as is, without instantiating a copy.
					needInstantiate = false;
					modelUrlLoaded = true;
					model = modelCache;

					// If the texture is still loading, its completion handler makes the callback
					// later instead.
					if(mapUrlLoaded)
					{
						callback(ConnectModelAndMap(model, map, needInstantiate));
					}
				}
				else
				{
					AssetManager.Instance.LoadAsset<GameObject> (modelUrl, (obj) => {
						modelUrlLoaded = true;
						model = obj;
						if(mapUrlLoaded)
						{
							callback(ConnectModelAndMap(model, map, needInstantiate));
						}
					});
				}
			}
			if(mapUrl != null)
			{
				AssetManager.Instance.LoadAsset<UnityEngine.Object> (mapUrl, (obj) => {
					mapUrlLoaded = true;
					map = obj as Texture;
					// Together with the model branch, this makes the callback run once in either
					// finishing order.
					if(modelUrlLoaded)
					{
						callback(ConnectModelAndMap(model, map, needInstantiate));
					}
				});
			}
		}

		//将模型与贴图连接起来(因为模型加载之后返回的是资源池里面的引用，这个要实例化一个新的模型出来)
		private static GameObject ConnectModelAndMap(GameObject model, Texture map, bool needInstantiate = true)
		{
			if(model == null)
			{
				// Example: modelUrl null with a loaded texture gives the callback a null result.
				return null;
			}
			if(needInstantiate)
			{
				GameObject modelInstance = Object.Instantiate (model) as GameObject;
				return setModelTexture (modelInstance, map);
			}

			return setModelTexture (model, map);
		}

		private static GameObject setModelTexture(GameObject modelInstance, Texture map)
		{
			if(map != null)
			{
				// At least two children are required. Child 1 is checked first, and child 0 is
				// used as the fallback.
				if(modelInstance.transform.childCount >= 2)
				{
					GameObject heroModel = modelInstance.transform.GetChild(1).gameObject;
					SkinnedMeshRenderer render = heroModel.GetComponent<SkinnedMeshRenderer>();
					if(render == null)
					{
						render = modelInstance.transform.GetChild(0).gameObject.GetComponent<SkinnedMeshRenderer>();
					}
					if(render != null)
					{
						// In Unity, reading materials gives this renderer its own material
						// instances, so only this model's texture changes.
						render.materials[0].SetTexture("_MainTex", map);
					}
				}
			}
			return modelInstance;
		}

		//基本的贴图加载
		public static void loadModelTexture(GameObject model, string texUrl, LoadAssetFinish<Object> callback = null)
		{
			
			AssetManager.Instance.LoadAsset<UnityEngine.Object> (texUrl, (obj) => {
				// If the asset is not a Texture, map is null, setModelTexture leaves the model
				// unchanged, and the callback receives null.
				Texture map = obj as Texture;
				setModelTexture(model, map);
				if(callback != null)
					callback(map);
			});
		}
	}
}
