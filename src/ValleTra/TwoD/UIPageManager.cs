using System.Collections.Generic;
using UnityEngine;

namespace ValleTra.TwoD
{
    /// <summary>
    /// Keeps the open 2D pages by panel type and closes them.
    /// </summary>
    public class UIPageManager : MonoBehaviour
    {
        private readonly Dictionary<UiPanelType, IUIPageCtrl> mPages = new Dictionary<UiPanelType, IUIPageCtrl>();

        public void ClosePage(UiPanelType panelType, PanelParam param)
        {
            IUIPageCtrl page;
            // A page missing from the map, or one whose OnClose returns false, stays open
            // untouched.
            if (!mPages.TryGetValue(panelType, out page) || !page.OnClose(panelType))
            {
                return;
            }
            // The page is hidden, marked Destroy, destroyed, and only then dropped from the map.
            page.OnHide(param);
            page.PanelStatus = PanelStatus.Destroy;
            page.OnDestroy(param);
            mPages.Remove(panelType);
        }
    }
}
