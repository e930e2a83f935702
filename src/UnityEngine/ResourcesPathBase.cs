/*
 * Base for providers of a resource root URL. It holds the cached root string and the asynchronous
 * flag, and its factory picks the in-package or downloaded subclass from a boolean.
 */
using UnityEngine;

namespace UnityEngine{
	public class ResourcesPathBase {
		protected bool mAsynchronize=true;
		protected string mResourcesPath = string.Empty;
	
		protected ResourcesPathBase(bool asynchronize){
			mAsynchronize = asynchronize;
		}

		/// <summary>
		/// Returns the cached root unchanged; subclasses override this to fill the cache lazily on
		/// the first call.
		/// </summary>
		public virtual string GetResourcesUrl(){
			return mResourcesPath;
		}

		public static ResourcesPathBase GetResourcesPath(bool inPackage,bool asynchronize){
			ResourcesPathBase r = null;
			if (inPackage) {
				r= new ResourcesPathInPackage (asynchronize);
			} else {
				r=new ResourcesPathUnPackage (asynchronize);
			}
			return r;
		}
	}
}
