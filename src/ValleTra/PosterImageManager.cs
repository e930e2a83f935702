using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace ValleTra
{
    /// <summary>
    /// Loads poster images over http into textures (ScriptManager.ImageMgr). Loaded textures are
    /// kept by key, and a request for a key still loading waits for that load. A failed load
    /// answers GetImage with a placeholder texture flagged LoadingTexutre.
    /// </summary>
    public class PosterImageManager : MonoBehaviour
    {
        /// <summary>
        /// mCache keeps every texture that decoded and is never trimmed here. mLoading holds the
        /// callbacks waiting on a key still downloading.
        /// </summary>
        private readonly Dictionary<string, Texture2D> mCache = new Dictionary<string, Texture2D>();
        private readonly Dictionary<string, List<Action<Texture2D>>> mLoading = new Dictionary<string, List<Action<Texture2D>>>();

        public void GetImage(string url, string key, bool useCache, Action<Texture, object, PosterImageFlag> callback, object userData, ImageMaskType maskType)
        {
            Texture2D cached;
            // A null key skips the lookup, but Load then keys by url, so the result is still
            // cached.
            if (useCache && key != null && mCache.TryGetValue(key, out cached))
            {
                callback(cached, userData, PosterImageFlag.ImageFromCache);
                return;
            }
            Load(url, key, tex =>
            {
                if (tex != null)
                {
                    callback(tex, userData, PosterImageFlag.ImageFromUrl);
                }
                else
                {
                    // Any null from Load (empty url, network or http error, undecodable data) gets
                    // the DefaultSize placeholder.
                    callback(ScriptManager.GetInstance().TextureCacheMgr.GetTexture2D(ImageUtils.DefaultSize, ImageUtils.DefaultSize, PosterColorUtils.mPlaceHolderColor, maskType), userData, PosterImageFlag.LoadingTexutre);
                }
            });
        }

        public void GetAlbumAbsImageAsync(UiAlbumAbstract album, ImageUtils.ImageType type, bool useCache, Action<Texture, object, PosterImageFlag> callback, object userData, ImageMaskType maskType)
        {
            string url = ImageUtils.GetImageUrl(album, type);
            GetImage(url, ImageUtils.GenerateImageKey(album.qpId, url), useCache, callback, userData, maskType);
        }

        public void GetImageFromUrl(string url, Action<Texture2D, object> callback, bool useCache, object userData)
        {
            Texture2D cached;
            if (useCache && url != null && mCache.TryGetValue(url, out cached))
            {
                callback(cached, userData);
                return;
            }
            // These callers get null on failure, not a placeholder.
            Load(url, url, tex => callback(tex, userData));
        }

        private void Load(string url, string key, Action<Texture2D> done)
        {
            // An empty url is answered at once, synchronously, with null, and no request starts.
            if (string.IsNullOrEmpty(url))
            {
                done(null);
                return;
            }
            key = key ?? url;
            List<Action<Texture2D>> waiting;
            // A request for a key already in flight joins its list even with useCache false, and
            // no second download starts.
            if (mLoading.TryGetValue(key, out waiting))
            {
                waiting.Add(done);
                return;
            }
            mLoading.Add(key, new List<Action<Texture2D>> { done });
            StartCoroutine(Download(url, key));
        }

        private IEnumerator Download(string url, string key)
        {
            Texture2D tex = null;
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                if (request.isNetworkError || request.isHttpError)
                {
                    DordatorLog.LogWarning("PosterImageManager: " + url + " failed: " + request.error);
                }
                else
                {
                    // On success LoadImage resizes the texture to the decoded image.
                    tex = new Texture2D(ImageUtils.DefaultSize, ImageUtils.DefaultSize);
                    if (tex.LoadImage(request.downloadHandler.data))
                    {
                        // Only decoded textures are cached, so a failed key is fetched again on
                        // the next request.
                        mCache[key] = tex;
                    }
                    else
                    {
                        tex = null;
                    }
                }
            }
            // The entry is removed before the callbacks run, so a callback asking for the same key
            // gets the cache or a new load, not the list being iterated.
            List<Action<Texture2D>> waiting = mLoading[key];
            mLoading.Remove(key);
            foreach (Action<Texture2D> done in waiting)
            {
                done(tex);
            }
        }
    }
}
