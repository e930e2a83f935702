using System;

namespace ValleTra
{
    /// <summary>
    /// A VR platform's name, type and the features it changes from the common build.
    /// </summary>
    public abstract class BaseVPlatformProperty
    {
        public enum MinorFeatureChange
        {
            SupportNormalBTController,
            ForbitDownloadIcon,
            ForbitLocalVideo,
            ForbitSharing,
            ForbitUFOSearchEntry,
            ForbitResetButton,
            ForbitDefaultInput,
        }

        protected MinorFeatureChange[] mFeatureChanges;

        public string PlatformName { get; private set; }
        public PlatformType PlatformType { get; private set; }

        protected BaseVPlatformProperty(String platformName, PlatformType type)
        {
            PlatformName = platformName;
            PlatformType = type;
        }

        /// <summary>
        /// Each platform supplies its list; it must not be null, as Array.IndexOf throws on a null
        /// array.
        /// </summary>
        public abstract MinorFeatureChange[] FeatureChanges { get; }

        public bool ContainFeatureChange(MinorFeatureChange featureChange)
        {
            // Linear search, so duplicate entries do no harm.
            return Array.IndexOf(FeatureChanges, featureChange) >= 0;
        }
    }
}
