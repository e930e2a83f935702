/*
 * Platform property classes for Google VR and PSVR, each reporting a fixed list of minor feature
 * changes. Each FeatureChanges read builds a new array and stores it in mFeatureChanges, so any
 * changes made to the earlier array are replaced on the next read. The Google VR list holds only
 * SupportNormalBTController, while the PSVR list holds four Forbit entries.
 */
using System;
using UnityEngine;

namespace ValleTra
{
    public class GoogleVRPlatformProptery : BaseVPlatformProperty
    {
        public GoogleVRPlatformProptery(String PlatformName, PlatformType type)
            : base(PlatformName, type)
        {
        }

        public override BaseVPlatformProperty.MinorFeatureChange[] FeatureChanges
        {
            get
            {
                mFeatureChanges = new BaseVPlatformProperty.MinorFeatureChange[]{
					MinorFeatureChange.SupportNormalBTController
				};
                return mFeatureChanges;
            }
        }
    }
    public class PSVRPlatformProptery : BaseVPlatformProperty
    {
        public PSVRPlatformProptery(String PlatformName, PlatformType type)
            : base(PlatformName, type)
        {
            
        }
        public override BaseVPlatformProperty.MinorFeatureChange[] FeatureChanges
        {
            get
            {
                mFeatureChanges = new BaseVPlatformProperty.MinorFeatureChange[]{
                    MinorFeatureChange.ForbitDownloadIcon,
                    MinorFeatureChange.ForbitLocalVideo,
                    MinorFeatureChange.ForbitSharing,
                    MinorFeatureChange.ForbitUFOSearchEntry
                };
                return mFeatureChanges;
            }
        }
    }
}
