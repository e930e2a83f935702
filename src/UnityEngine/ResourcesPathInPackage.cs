/*
 * Builds, once, the root URL for resources shipped inside the app under a res folder, choosing its
 * form by platform and by the asynchronous flag, then caches it in the inherited field.
 */
using UnityEngine;

namespace UnityEngine{
	public class ResourcesPathInPackage : ResourcesPathBase {
		public ResourcesPathInPackage(bool asynchronize):base(asynchronize){
		}

		public override string GetResourcesUrl(){
			// An empty cache means not yet computed; after the first call the platform is never
			// checked again.
			if (mResourcesPath != string.Empty) {
				return mResourcesPath;
			}
			switch(Application.platform) {
			case RuntimePlatform.Android:
				mResourcesPath =  "jar:file://" + Application.dataPath + "!/assets/res/";
				break;
			case RuntimePlatform.IPhonePlayer:
				if (mAsynchronize){
					mResourcesPath = Application.dataPath + "/Raw/res/";
				}else{
					mResourcesPath = "file:///" + Application.dataPath + "/Raw/res/";
				}
				break;
			default:
				if (mAsynchronize){
					mResourcesPath = Application.streamingAssetsPath + "/res/";
				}else{
					mResourcesPath = "file:///" + Application.streamingAssetsPath + "/res/";
				}
				break;
			}
			return mResourcesPath;
		}
	}
}
