// Stand-in for Unity's UI graphics (UnityEngine.UI: Graphic, MaskableGraphic, Image, RawImage, Text); data holders with text measuring, no drawing.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public Color crossFadeColor { get; private set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        public virtual Texture mainTexture => null;
        /// <summary>
        /// The new color applies at once, and duration and ignoreTimeScale are ignored; Unity fades
        /// the color over the duration.
        /// </summary>
        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
            crossFadeColor = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, crossFadeColor.a);
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) =>
            crossFadeColor = new Color(crossFadeColor.r, crossFadeColor.g, crossFadeColor.b, alpha);
        public virtual void SetNativeSize() { }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        float mFillAmount = 1f;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => mFillAmount; set => mFillAmount = Mathf.Clamp01(value); }
        public override Texture mainTexture => (overrideSprite ?? sprite)?.texture;
        public override void SetNativeSize()
        {
            Sprite s = overrideSprite ?? sprite;
            if (s != null && rectTransform != null) rectTransform.sizeDelta = s.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public override Texture mainTexture => texture;
        public override void SetNativeSize()
        {
            if (texture != null && rectTransform != null)
                rectTransform.sizeDelta = new Vector2(texture.width * uvRect.width, texture.height * uvRect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        internal static Font sDefaultFont;
        Font mFont;
        readonly TextGenerator mGenerator = new TextGenerator();
        public string text { get; set; } = "";
        public Font font { get => mFont ??= sDefaultFont ??= new Font("Arial"); set => mFont = value; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public float lineSpacing { get; set; } = 1f;
        public override Texture mainTexture => null;

        public float preferredWidth => Measure(out _);

        float Measure(out int lines)
        {
            string[] ls = (text ?? "").Split('\n');
            lines = ls.Length;
            float max = 0f;
            foreach (string l in ls)
            {
                float w = 0f;
                foreach (char c in l) { font.GetCharacterInfo(c, out CharacterInfo ci, fontSize, fontStyle); w += ci.advance; }
                max = Math.Max(max, w);
            }
            return max;
        }

        public TextGenerator cachedTextGenerator
        {
            get
            {
                float w = Measure(out int lines);
                RectTransform rt = rectTransform;
                mGenerator.rectExtents = rt != null ? rt.rect : new Rect(0f, 0f, w, lines * fontSize * lineSpacing);
                mGenerator.lineCount = lines;
                mGenerator.characterCount = (text ?? "").Length;
                return mGenerator;
            }
        }
    }
}
