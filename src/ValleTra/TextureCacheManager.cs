using System.Collections.Generic;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Solid-colour placeholder textures (ScriptManager.TextureCacheMgr), made once per size,
    /// colour and mask.
    /// </summary>
    public class TextureCacheManager
    {
        private readonly Dictionary<string, Texture2D> mTextures = new Dictionary<string, Texture2D>();

        public Texture GetTexture2D(int width, int height, Color color, ImageMaskType maskType)
        {
            // Size, colour and mask together form the key, so each combination is built once and
            // every caller gets the same Texture2D.
            string key = width + "_" + height + "_" + color + "_" + maskType;
            Texture2D tex;
            if (!mTextures.TryGetValue(key, out tex))
            {
                tex = new Texture2D(width, height);
                Color[] pixels = new Color[width * height];
                for (int i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = color;
                }
                tex.SetPixels(pixels);
                // Apply uploads the pixels set above to the GPU; without it the texture keeps its
                // initial content.
                tex.Apply();
                mTextures.Add(key, tex);
            }
            return tex;
        }
    }
}
