/*
 * Lazily finds and caches the ImageButton components on the "up" and "down" child transforms, and
 * the SearchListTabPage components on this object and its children, on first access.
 */
using System.Collections.Generic;
using VRStandardAssets.Menu;
using UnityEngine;

namespace ValleTra {
	public class SearchListTabWidgetView : MonoBehaviour {

		private ImageButton mButtonUp;
		private ImageButton mButtonDown;
		private List<SearchListTabPage> mPages = new List<SearchListTabPage>();
		
		public SearchListTabWidgetView() {}

		public ImageButton ButtonUp {
			get {
				if (mButtonUp == null) {
					mButtonUp = transform.FindChild("up").GetComponent<ImageButton>();
				}
				return mButtonUp;
			}
		}
		
		public ImageButton ButtonDown {
			get {
				if (mButtonDown == null) {
					mButtonDown = transform.FindChild("down").GetComponent<ImageButton>();
				}
				return mButtonDown;
			}
		}

		public List<SearchListTabPage> Pages {
			get {
				// An empty result is never cached as found, so the scan repeats on every access
				// until at least one page exists.
				if (mPages.Count == 0) {
					var temp = transform.GetComponentsInChildren<SearchListTabPage>();
					foreach (var t in temp) {
						mPages.Add(t);
					}
				}
				return mPages;
			}
		}
	}
}
