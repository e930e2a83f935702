using UnityEngine;
using ValleTra;

namespace UnityEngine{
	public class ResourcesPathUnPackage : ResourcesPathBase {
		public ResourcesPathUnPackage(bool asynchronize):base(asynchronize){
		}

		public override string GetResourcesUrl(){
			// Cached after the first call, so later changes to that config value are not picked
			// up.
			if (mResourcesPath != string.Empty) {
				return mResourcesPath;
			}
			switch(Application.platform) {
			case RuntimePlatform.Android:
				mResourcesPath = Config.DownABResRootPath;
				break;
			case RuntimePlatform.IPhonePlayer:
				mResourcesPath = Config.DownABResRootPath;
				break;
			default:
				if (mAsynchronize){
					mResourcesPath = Config.DownABResRootPath;
				}else{
					mResourcesPath = "file:///" + Config.DownABResRootPath;
				}
				break;
			}

			return mResourcesPath;		
		}
	}
}
