/*
 * Platform property classes for ValleTra and DordatorAlien, plus an empty PlatformInputType class.
 * On every FeatureChanges read, both property classes build a new two-entry array of
 * ForbitResetButton and ForbitDefaultInput. They store it in mFeatureChanges before returning it.
 */
using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Declares no members, so it holds no data or behavior of its own.
    /// </summary>
    public class PlatformInputType
    {
    }

    public class ValleTraPlatformProptery : BaseVPlatformProperty
    {
        public ValleTraPlatformProptery(String PlatformName, PlatformType type)
            : base(PlatformName, type)
        { }

        public override BaseVPlatformProperty.MinorFeatureChange[] FeatureChanges
        {
            get
            {
                mFeatureChanges = new BaseVPlatformProperty.MinorFeatureChange[]{
					MinorFeatureChange.ForbitResetButton,
					MinorFeatureChange.ForbitDefaultInput
				};
                return mFeatureChanges;
            }
        }
    }
    /// <summary>
    /// Same feature list as ValleTraPlatformProptery. A change to one does not carry over to the
    /// other.
    /// </summary>
    public class DordatorAlienPlatformProptery : BaseVPlatformProperty
    {
        public DordatorAlienPlatformProptery(String PlatformName, PlatformType type)
            : base(PlatformName, type)
        { }

        public override BaseVPlatformProperty.MinorFeatureChange[] FeatureChanges
        {
            get
            {
                mFeatureChanges = new BaseVPlatformProperty.MinorFeatureChange[]{
					MinorFeatureChange.ForbitResetButton,
					MinorFeatureChange.ForbitDefaultInput
				};
                return mFeatureChanges;
            }
        }
    }
}
