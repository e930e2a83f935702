/*
 * Turns a relative resource name into a full location by prefixing one of two roots, in-package or
 * outside-package, each made once by the factory. On mobile the choice follows the name first and
 * then the configured path type; elsewhere only the high-definition suffix decides.
 */
using System;
using System.IO;
using UnityEngine;

namespace UnityEngine {
	/// <summary>
	/// Resources path util.
	/// </summary>
	public class ResourcesPathUtil {
		
		/// <summary>
		/// Names ending in this suffix always resolve against the outside-package root, on every
		/// platform.
		/// </summary>
		private string mHDResourcePostFix=string.Empty;
		
		private ResourcesPathBase mInPackagePath;
		private ResourcesPathBase mUnPackagePath;
		
		private ResourcesPathType mPathType;
		
		public ResourcesPathUtil (ResourcesPathType pathType,bool asynchronize)
		{
			mHDResourcePostFix="_hd.unity3d";
			mInPackagePath=ResourcesPathBase.GetResourcesPath(true,asynchronize);
			mUnPackagePath=ResourcesPathBase.GetResourcesPath(false,asynchronize);
			
			mPathType=pathType;
		}
		
		/// <summary>
		/// Gets the resources URL.
		/// </summary>
		/// <returns>The resources URL.</returns>
		/// <param name="path">Path.</param>
		public string GetAbsolutePath(string path){
			string result = string.Empty;
			if(Application.isMobilePlatform){
				// The exact name res maps to the in-package root whatever the path type.
				if(path.Equals("res")){
					result = mInPackagePath.GetResourcesUrl ();
				}else if(path.EndsWith(mHDResourcePostFix)){
					result = mUnPackagePath.GetResourcesUrl ();
				}else if (mPathType == ResourcesPathType.InPackage) {
					result = mInPackagePath.GetResourcesUrl ();
				} else if (mPathType == ResourcesPathType.OutPackage) {
					result = mUnPackagePath.GetResourcesUrl ();
				}
			}else{
				if (path.EndsWith(mHDResourcePostFix)) {
					result = mUnPackagePath.GetResourcesUrl();
				} else {
					result = mInPackagePath.GetResourcesUrl();
				}
			}
			// On desktop, "x_hd.unity3d" becomes the outside-package root followed by
			// "x_hd.unity3d".
			return result + path;
		}
		
		public enum ResourcesPathType
		{
			Auto,
			InPackage,
			OutPackage
		}
		
	}
}
