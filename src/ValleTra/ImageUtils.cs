using System.Security.Cryptography;
using System.Text;

namespace ValleTra
{
    public static class ImageUtils
    {
        public enum ImageType
        {
            Portrait,
            Landscape,
            LandscapeDefault,
            SmallLandscape,
            LanlarioRecommendSquare,
            LanlarioListPageLandscape,
        }

        // Start size of a texture that LoadImage then resizes to the image.
        public const int DefaultSize = 2;

        // Poster sizes go into the file name before the extension ("a.jpg" -> "a_480_270.jpg").
        // LandscapeDefault and the Lanlario pictures are used as delivered.
        private static string SizeSuffix(ImageType type)
        {
            switch (type)
            {
                case ImageType.Portrait: return "_260_360";
                case ImageType.Landscape: return "_480_270";
                case ImageType.SmallLandscape: return "_320_180";
                default: return string.Empty;
            }
        }

        public static string GetImageUrl(string pic, ImageType type)
        {
            string suffix = SizeSuffix(type);
            // A null pic becomes an empty string. Types without a size suffix return pic
            // unchanged.
            if (string.IsNullOrEmpty(pic) || suffix.Length == 0)
            {
                return pic ?? string.Empty;
            }
            int dot = pic.LastIndexOf('.');
            return dot > pic.LastIndexOf('/') ? pic.Insert(dot, suffix) : pic + suffix;
        }

        public static string GetImageUrl(UiAlbumAbstract album, ImageType type)
        {
            // The type is adjusted first, so Lanlario albums always get a Lanlario picture and
            // other albums never do.
            type = AdjustImageType(album, type);
            switch (type)
            {
                case ImageType.LanlarioRecommendSquare:
                    // The first non-empty field wins. If all are empty, the result is an empty
                    // string.
                    return FirstOf(album.qxImageSquareBig, album.qxRecImage11, album.qxLiveImage11);
                case ImageType.LanlarioListPageLandscape:
                    return FirstOf(album.qxImageWideBig, album.qxImageSquareBig);
                case ImageType.Portrait:
                    return GetImageUrl(FirstOf(album.verticalPic, album.pic), type);
                default:
                    return GetImageUrl(FirstOf(album.resPic, album.pic), type);
            }
        }

        // Lanlario picture types apply only to Lanlario albums; other albums get the landscape poster.
        public static ImageType AdjustImageType(UiAlbumAbstract album, ImageType type)
        {
            bool lanlarioType = type == ImageType.LanlarioRecommendSquare || type == ImageType.LanlarioListPageLandscape;
            if (album.isLanlarioAb == 0 && lanlarioType)
            {
                return ImageType.Landscape;
            }
            // A Lanlario album asked for any non-Lanlario type gets the square picture.
            if (album.isLanlarioAb != 0 && !lanlarioType)
            {
                return ImageType.LanlarioRecommendSquare;
            }
            return type;
        }

        /// <summary>
        /// Key is the decimal qpId, '_', then the 32 lowercase hex digits of the MD5 of the url's
        /// UTF-8 bytes, for example "42_" followed by 32 hex digits. A null url is hashed as an
        /// empty string.
        /// </summary>
        public static string GenerateImageKey(ulong qpId, string url)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(url ?? string.Empty));
                StringBuilder sb = new StringBuilder(qpId.ToString()).Append('_');
                foreach (byte b in hash)
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        private static string FirstOf(params string[] urls)
        {
            foreach (string url in urls)
            {
                if (!string.IsNullOrEmpty(url))
                {
                    return url;
                }
            }
            return string.Empty;
        }
    }
}
