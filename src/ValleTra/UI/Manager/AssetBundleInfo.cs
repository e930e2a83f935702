/*
 * Tracks a loaded AssetBundle with the distinct names of bundles referring to it, so
 * ReferenceCount shows whether it is still in use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValleTra.UI.Manager
{
	// 个资源包信息
	public class AssetBundleInfo
	{
	    public AssetBundle mAssetBundle;

        // 引用资源包的AB包名称
        private List<string> mReferNameList;

		public AssetBundleInfo(AssetBundle assetBundle)
		{
			this.mAssetBundle = assetBundle;

            this.mReferNameList = new List<string>();
		}


        // 添加引用
	    public void AddReference(string abName)
	    {
            // Duplicate names are ignored, so the count stays per referring bundle; removing an
            // absent name changes nothing.
            if (!this.mReferNameList.Contains(abName))
            {
                this.mReferNameList.Add(abName);
            }
	    }


	    public int ReferenceCount()
	    {
	        return mReferNameList.Count;
	    }

        // 去除引用
	    public void RemoveReference(string abName)
	    {
            this.mReferNameList.Remove(abName);
	    }
	}
}
