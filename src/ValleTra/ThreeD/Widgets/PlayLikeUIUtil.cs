/*
 * Finds child objects of a list widget by their path in the transform hierarchy, using a
 * PlayLikeTag as the key. The static constructor fills mDicts once with one relative path per tag.
 * GetObj looks up a tag's path and resolves it with Transform.Find under the given root, and the
 * typed getters call GetComponent on that result. GetObjs fills the "{0}" in numbered patterns
 * such as "label/label{0}" to collect several siblings. Nothing is cached, so every call searches
 * the hierarchy again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using VRStandardAssets.Menu;
using ValleTra.ThreeD.Widgets;

namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// Play like UI util.
    /// </summary>
    public class PlayLikeUIUtil
    {
        #region 参数
        /// <summary>
        /// The m dicts.
        /// </summary>
        private static Dictionary<PlayLikeTag, string> mDicts;

        /// <summary>
        /// The numbers.
        /// </summary>
        public static int NUM2 = 2;
        public static int NUM4 = 4;



        #endregion

        #region 方法
        /// <summary>
        /// The static constructor runs once, before the first use of any static member.
        /// Dictionary.Add throws on a duplicate key, so each tag may be added only once here.
        /// </summary>
        static PlayLikeUIUtil()
        {
            Dictionary<PlayLikeTag, string> dicts = new Dictionary<PlayLikeTag, string>();

            //label
            dicts.Add(PlayLikeTag.Label, "label/label{0}");
            dicts.Add(PlayLikeTag.Title, "label/label{0}/Text");

            //content
            dicts.Add(PlayLikeTag.ContentRoot, "content{0}");
            // Paths without "{0}" point to a single child, so they are meant for GetObj rather
            // than GetObjs.
            dicts.Add(PlayLikeTag.ContentMask, "guideMask");

            dicts.Add(PlayLikeTag.LabelPanel, "label");
            // The "blank1" subtree holds the loading indicator, and "blank2" holds the report text
            // and the retry button.
            dicts.Add(PlayLikeTag.LoadPanel, "blank1");
            dicts.Add(PlayLikeTag.BlankPanel, "blank2");
            dicts.Add(PlayLikeTag.Loading, "blank1/listLoading");
            dicts.Add(PlayLikeTag.ReportText, "blank2/reportText");
            dicts.Add(PlayLikeTag.ReBtn, "blank2/retryButton");
            dicts.Add(PlayLikeTag.RetryText, "blank2/retryButton/retryText");

            dicts.Add(PlayLikeTag.Up, "arrow/up");
            dicts.Add(PlayLikeTag.Down, "arrow/down");
            dicts.Add(PlayLikeTag.Arrow, "arrow");

            // The Poster paths are relative to one list card, so the root passed in must be the
            // card and not the whole list.
            dicts.Add(PlayLikeTag.Left, "Poster");
            dicts.Add(PlayLikeTag.VIP, "Poster/cornerVIP");
            dicts.Add(PlayLikeTag._3D, "Poster/corner3603D");
            dicts.Add(PlayLikeTag.VIPT, "Poster/cornerVIP/Text");
            dicts.Add(PlayLikeTag._3DT, "Poster/corner3603D/Text");
           
            dicts.Add(PlayLikeTag.Stage, "Poster/stage");
            dicts.Add(PlayLikeTag.StageT, "Poster/stage/Text");
          

            dicts.Add(PlayLikeTag.Right, "selectLabel");
            dicts.Add(PlayLikeTag.RightT, "selectLabel/Text");

            dicts.Add(PlayLikeTag.PlayBtn, "Poster/play");
            dicts.Add(PlayLikeTag.Image, "Poster/image");
            dicts.Add(PlayLikeTag.CardMask, "Poster/guideMask");
            dicts.Add(PlayLikeTag.PlayFrame, "Frame");
            dicts.Add(PlayLikeTag.PlaySign, "Poster/playSign");


            mDicts = dicts;
        }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <returns>The text.</returns>
        /// <param name="tag">Tag.</param>
        /// <param name="root">Root.</param>
        public static Text GetText(PlayLikeTag tag, GameObject root)
        {
            // GetComponent returns null when the found child has no Text; the same holds for each
            // typed getter below.
            return GetObj(tag, root).GetComponent<Text>();
        }

        /// <summary>
        /// Gets the raw image.
        /// </summary>
        /// <returns>The raw image.</returns>
        /// <param name="tag">Tag.</param>
        /// <param name="root">Root.</param>
        public static RawImage GetRawImage(PlayLikeTag tag, GameObject root)
        {
            return GetObj(tag, root).GetComponent<RawImage>();
        }

        /// <summary>
        /// Gets the image.
        /// </summary>
        /// <returns>The image.</returns>
        /// <param name="tag">Tag.</param>
        /// <param name="root">Root.</param>
        public static Image GetImage(PlayLikeTag tag, GameObject root)
        {
            return GetObj(tag, root).GetComponent<Image>();
        }

        /// <summary>
        /// Gets the texture button.
        /// </summary>
        /// <returns>The texture button.</returns>
        /// <param name="tag">Tag.</param>
        /// <param name="root">Root.</param>
        public static TextureButton GetTextureButton(PlayLikeTag tag, GameObject root)
        {
            return GetObj(tag, root).GetComponent<TextureButton>();
        }

        /// <summary>
        /// Gets the image button.
        /// </summary>
        /// <returns>The image button.</returns>
        /// <param name="tag">Tag.</param>
        /// <param name="root">Root.</param>
        public static ImageButton GetImageButton(PlayLikeTag tag, GameObject root)
        {
            return GetObj(tag, root).GetComponent<ImageButton>();
        }

        /// <summary>
        /// Gets the object.
        /// </summary>
        /// <returns>The object.</returns>
        /// <param name="tag">Tag.</param>
        /// <param name="root">Root.</param>
        public static GameObject GetObj(PlayLikeTag tag, GameObject root)
        {
            GameObject play = null;
            string path = string.Empty;
            // For a tag that is not in mDicts, TryGetValue sets path to null.
            mDicts.TryGetValue(tag, out path);
            // play is still null at this point, so the hierarchy search runs on every call.
            if (null == play)
            {
                // Transform.Find returns null when no child matches, and reading .gameObject from
                // it then throws a NullReferenceException.
                play = root.transform.Find(path).gameObject;
            }
            return play;
        }

        /// <summary>
        /// Gets the objects.
        /// </summary>
        /// <returns>The objects.</returns>
        /// <param name="tag">Tag.</param>
        /// <param name="root">Root.</param>
        public static GameObject[] GetObjs(PlayLikeTag tag, GameObject root, int loopCount = 2)
        {
            GameObject[] objs = null;
            string path = string.Empty;
            mDicts.TryGetValue(tag, out path);

            List<GameObject> array = new List<GameObject>();
            // The index runs from 1 to loopCount inclusive. For example, Label with the default of
            // 2 gives "label/label1" and "label/label2". A loopCount of 0 or less yields an empty
            // array.
            for (int i = 1; i <= loopCount; i++)
            {
                string temp = string.Format(path, i);
                // A missing child throws here, so the method never returns a partial array.
                array.Add(root.transform.Find(temp).gameObject);
            }
            objs = array.ToArray();

            return objs;
        }

        #endregion
    }


}
