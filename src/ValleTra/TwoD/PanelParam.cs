using ValleTra.NativePanel;

namespace ValleTra.TwoD
{
    /// <summary>
    /// Parameter handed to a 2D page when it is created, shown or hidden.
    /// </summary>
    public class PanelParam
    {
        public NativePanelCtrl.NativePanelParam NativePanelParam { get; private set; }

        public PanelParam()
        {
        }

        public PanelParam(NativePanelCtrl.NativePanelParam nativePanelParam)
        {
            NativePanelParam = nativePanelParam;
        }
    }
}
