using UnityEngine;
using ValleTra.UI.Manager;

namespace ValleTra
{
    /// <summary>
    /// Textures shared by the poster pages (ScriptManager.CommonRsc): the default posters and the
    /// item icons, loaded from the common bundle; until that load is done they are plain
    /// placeholders.
    /// </summary>
    public class CommonResource
    {
        private const string CommonAbName = "common";

        public Texture DefaultTextureLandscape;
        public Texture DefaultTexturePortrait;
        public Texture2D mPlayTexture;
        public Texture2D mSelectTexture;
        public Texture2D mDeleteTexture;
        public Sprite DownloadDisabledDownloadingTex;
        public Sprite DownloadDisabledFinishedTex;
        public Sprite DownloadDisabledFailedTex;

        public CommonResource()
        {
            TextureCacheManager cache = ScriptManager.GetInstance().TextureCacheMgr;
            // Placeholders of 480x270 for landscape and 260x360 for portrait posters.
            DefaultTextureLandscape = cache.GetTexture2D(480, 270, PosterColorUtils.mPlaceHolderColor, ImageMaskType.ImageMaskType_TBLR);
            DefaultTexturePortrait = cache.GetTexture2D(260, 360, PosterColorUtils.mPlaceHolderColor, ImageMaskType.ImageMaskType_TBLR);
            // The field holds the placeholder first; the callback swaps in the loaded texture.
            mPlayTexture = Load("play", tex => mPlayTexture = tex);
            mSelectTexture = Load("select", tex => mSelectTexture = tex);
            mDeleteTexture = Load("delete", tex => mDeleteTexture = tex);
            // The sprite is built from the placeholder now and rebuilt from the loaded texture
            // later.
            DownloadDisabledDownloadingTex = ToSprite(Load("downloadDisabledDownloading", tex => DownloadDisabledDownloadingTex = ToSprite(tex)));
            DownloadDisabledFinishedTex = ToSprite(Load("downloadDisabledFinished", tex => DownloadDisabledFinishedTex = ToSprite(tex)));
            DownloadDisabledFailedTex = ToSprite(Load("downloadDisabledFailed", tex => DownloadDisabledFailedTex = ToSprite(tex)));
        }

        /// <summary>
        /// Returns the placeholder and hands the loaded texture to onLoaded once it is there.
        /// </summary>
        private Texture2D Load(string name, System.Action<Texture2D> onLoaded)
        {
            ResourceManager resMgr = ScriptManager.GetInstance().ResMgr;
            // Without a resource manager the placeholder stays for good.
            if (resMgr != null)
            {
                resMgr.LoadTexture(CommonAbName, name, objs =>
                {
                    // Only a first object that is a Texture2D counts; otherwise onLoaded is never
                    // called.
                    Texture2D loaded = objs != null && objs.Length > 0 ? objs[0] as Texture2D : null;
                    if (loaded != null)
                    {
                        onLoaded(loaded);
                    }
                });
            }
            // A square placeholder of ImageUtils.DefaultSize, named after the asset.
            return new Texture2D(ImageUtils.DefaultSize, ImageUtils.DefaultSize) { name = name };
        }

        private static Sprite ToSprite(Texture2D tex)
        {
            // The sprite covers the whole texture with its pivot at the centre.
            return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
        }
    }
}
