/*
 * Shared, writable static colors for poster tiles: translucent dark title backgrounds with more
 * opaque focus variants, light title text, and mark colors parsed from hex strings by
 * DownloadPageUtil when the class initializes.
 */
using UnityEngine;
using ValleTra.ThreeD.Widgets;

namespace ValleTra {
	public class PosterColorUtils{
		/// <summary>
		/// The same dark gray is used throughout with rising alpha: 0.4 for the placeholder, 0.6
		/// for the title background and 0.8 when focused.
		/// </summary>
		public static Color mPlaceHolderColor = new Color(0.078f, 0.078f, 0.078f, 0.4f);
		
		public static Color mTitleBgColor=new Color(0.078f, 0.078f, 0.078f, 0.6f);
		public static Color mTitleTextColor=new Color(0.8f, 0.8f, 0.8f, 1f);

		public static Color mTitleBgFocusColor=new Color(0.078f, 0.078f, 0.078f, 0.8f);
		public static Color mTitleTextFocusColor=new Color(0.86f, 0.86f, 0.86f, 1f);

		public static Color mVipMarkColor=DownloadPageUtil.TryParseHtmlString("#C8A06AFF");
		public static Color mPayMarkColor=DownloadPageUtil.TryParseHtmlString("#e68e00ff");
		public static Color mCouponMarColor=DownloadPageUtil.TryParseHtmlString("#ff9200ff");

		public static Color mTopicColor=DownloadPageUtil.TryParseHtmlString("#0F9CD7FF");

		public static Color mInteractiveColor=DownloadPageUtil.TryParseHtmlString("#00CCB0FF");

		public static Color mCorner3603DBgColor = DownloadPageUtil.TryParseHtmlString("#0bbe06ff");
	}
}
