using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ValleTra.UI.Manager
{
    /// <summary>
    /// Loads asset bundles from the package's resource folder, keeps each loaded bundle once and
    /// hands out the assets asked for.
    /// </summary>
    public class ResourceManager : MonoBehaviour
    {
        /// <summary>
        /// Loaded bundles are kept by bundle name. A name is loaded from disk only while it is
        /// absent here.
        /// </summary>
        private readonly Dictionary<string, AssetBundleInfo> mBundles = new Dictionary<string, AssetBundleInfo>();
        private ResourcesPathUtil mPathUtil;

        void Awake()
        {
            mPathUtil = new ResourcesPathUtil(ResourcesPathUtil.ResourcesPathType.InPackage, true);
        }

        public void LoadCommonResources(Action onDone)
        {
            // The common bundle's name is the lowercased enum name. No asset name is given, so
            // only the bundle is loaded and onDone runs with no assets.
            StartCoroutine(LoadAssets(CommonRes.Common.ToString().ToLower(), null, typeof(UnityEngine.Object), objs =>
            {
                if (onDone != null)
                {
                    onDone();
                }
            }));
        }

        public void LoadPrefab(string abName, string assetName, Action<UnityEngine.Object[]> callback)
        {
            StartCoroutine(LoadAssets(abName, assetName, typeof(GameObject), callback));
        }

        public void LoadTexture(string abName, string assetName, Action<UnityEngine.Object[]> callback)
        {
            StartCoroutine(LoadAssets(abName, assetName, typeof(Texture2D), callback));
        }

        public void LoadText(string abName, string assetName, Action<UnityEngine.Object[]> callback)
        {
            StartCoroutine(LoadAssets(abName, assetName, typeof(TextAsset), callback));
        }

        public void UnloadAssetBundle(string abName)
        {
            AssetBundleInfo info;
            if (mBundles.TryGetValue(abName, out info))
            {
                // Unload(false) frees the bundle but leaves assets already taken from it alive.
                info.mAssetBundle.Unload(false);
                mBundles.Remove(abName);
            }
        }

        /// <summary>
        /// The callback is never skipped: it gets an empty array when the bundle fails or assetName
        /// is null, else every asset and sub-asset of that name and type. It must not be null.
        /// </summary>
        private IEnumerator LoadAssets(string abName, string assetName, Type type, Action<UnityEngine.Object[]> callback)
        {
            AssetBundleInfo info;
            if (!mBundles.TryGetValue(abName, out info))
            {
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(mPathUtil.GetAbsolutePath(abName));
                yield return request;
                if (request.assetBundle == null)
                {
                    DordatorLog.LogError("ResourceManager: bundle not loaded: " + abName);
                    callback(new UnityEngine.Object[0]);
                    yield break;
                }
                // The map is checked again after the yield, because another coroutine may have
                // loaded and stored the same bundle in the meantime.
                if (!mBundles.TryGetValue(abName, out info))
                {
                    info = new AssetBundleInfo(request.assetBundle);
                    mBundles.Add(abName, info);
                }
            }
            if (assetName == null)
            {
                callback(new UnityEngine.Object[0]);
                yield break;
            }
            AssetBundleRequest assetRequest = info.mAssetBundle.LoadAssetWithSubAssetsAsync(assetName, type);
            yield return assetRequest;
            callback(assetRequest.allAssets);
        }
    }
}
