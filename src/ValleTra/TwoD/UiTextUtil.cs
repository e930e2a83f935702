/*
 * Measures and trims Unity UI Text by reading per-character glyph metrics from the Text's own
 * font, size and style. Each method first requests the characters into the font texture and then
 * reads the CharacterInfo of each one. Width is the sum of advances, and height is the tallest
 * glyphHeight. Trimming measures the marker and the full string, then rebuilds the string
 * character by character and writes the result back into the Text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ValleTra.TwoD
{
    public class UiTextUtil
    {
        public static bool EndEllipsize(Text textView)
        {
            // The limit is the current width of the Text's RectTransform rect.
            return EndEllipsize(textView, textView.GetComponent<RectTransform>().rect.width);
        }
        /// <summary>
        /// 文本超出部分打点
        /// </summary>
        public static bool EndEllipsize(Text textView, float width)
        {
            return EndEllipsizeWidth(textView, width, "...");
        }
        public static bool EndEllipsizeWidth(Text textView, float width, string str)
        {
            string nameStr = textView.text;
            //缓存名称
            Font _font = textView.font;
            // A null marker becomes empty, so its width stays 0 and any cut text gets no suffix.
            if (str == null)
                str = string.Empty;
            _font.RequestCharactersInTexture(str, textView.fontSize, textView.fontStyle);
            char[] chars = nameStr.ToCharArray();

            float strWidth = 0;
            float newWidth = 0;
            CharacterInfo ch = new CharacterInfo();
            // newWidth is the marker's total advance; for example, "..." with a dot advance of 5
            // gives 15.
            for (int i = 0; i < str.Length; i++)
            {
                _font.GetCharacterInfo(str[i], out ch, textView.fontSize, textView.fontStyle);
                newWidth = newWidth + ch.advance;
            }
            String newStr = string.Empty;
            _font.RequestCharactersInTexture(nameStr, textView.fontSize, textView.fontStyle);
            float nameWidth = GetWidth(textView, nameStr);
            // Example: with width 100, a marker width of 15, 10-unit characters and too-wide text,
            // the eighth character is kept (70+10+15=95), the ninth is cut (80+10+15=105), and
            // "..." is appended.
            for (int i = 0; i < chars.Length; i++)
            {
                _font.GetCharacterInfo(chars[i], out ch, textView.fontSize, textView.fontStyle);
                // When the whole text is too wide, the marker's width is reserved at every step, so
                // a trailing character that would fit on its own is still cut once the marker no
                // longer fits; the marker is appended only when a cut happens, and text that fits
                // is left unchanged.
                if (nameWidth > width && strWidth + ch.advance + newWidth > width)
                {
                    newStr += str;
                    break;
                }
                strWidth = strWidth + ch.advance;
                
                newStr += chars[i];
            }
            textView.text = newStr;
            // The result only reports whether the marker had zero width, not whether the text was
            // cut.
            if (newWidth == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 获取文本的显示宽度
        /// </summary>
        public static float GetWidth(Text textView)
        {
            return GetWidth(textView, textView.text);
        }
        /// <summary>
        /// Advances are whole numbers summed with no kerning, and rich-text tags or line breaks
        /// count like any other character.
        /// </summary>
        public static float GetWidth(Text textView, string nameStr)
        {

            Font _font = textView.font;            
            _font.RequestCharactersInTexture(nameStr, textView.fontSize, textView.fontStyle);
            CharacterInfo ch = new CharacterInfo();
            char[] chars = nameStr.ToCharArray();
            int len = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                _font.GetCharacterInfo(chars[i], out ch, textView.fontSize, textView.fontStyle);
                len = len + ch.advance;
            }
            return len;
        }

        public static int GetSingleLineHeight(Text textView)
        {
            return GetSingleLineHeight(textView, textView.text);
        }
        /// <summary>
        /// 获取单行文本的高度
        /// </summary>
        public static int GetSingleLineHeight(Text textView, string nameStr)
        {
            Font _font = textView.font;
            _font.RequestCharactersInTexture(nameStr, textView.fontSize, textView.fontStyle);
            CharacterInfo ch = new CharacterInfo();
            char[] chars = nameStr.ToCharArray();
            int len = 0;
            for (int i = 0; i < chars.Length; i++)
            {
                _font.GetCharacterInfo(chars[i], out ch, textView.fontSize, textView.fontStyle);
                // This takes the tallest glyph, not the font's line height, and an empty string
                // gives 0.
                if (len < ch.glyphHeight)
                {
                    len = ch.glyphHeight;
                }
            }
            return len;

        }
    }
}
