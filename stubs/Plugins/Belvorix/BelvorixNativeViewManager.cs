// Stand-in for the VR platform SDK's native view manager: keeps the settings it is given.
namespace Belvorix.Gvr.Plugin
{
    public class BelvorixNativeViewManager
    {
        static BelvorixNativeViewManager sInstance;

        public static BelvorixNativeViewManager Instance
        {
            get { return sInstance ?? (sInstance = new BelvorixNativeViewManager()); }
        }

        public bool SettingButtonHooked { get; private set; }
        public bool CardboardStyle { get; private set; }
        public bool EnableSettingsButton { get; set; }
        public bool EnableAlignmentMarker { get; set; }
        public bool EnableBackButton { get; set; }

        public void HookSettingButton()
        {
            SettingButtonHooked = true;
        }

        public void SetCardboardStyle()
        {
            CardboardStyle = true;
        }
    }
}
