using System;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// The UI layer of the play page: shows or hides the page's operation panels (the UI prefabs
    /// the loader placed under the page root) on a menu click.
    /// </summary>
    public class UILayerController : VideoPageController
    {
        private static bool sIsResourceLoaded;
        private readonly GameObject mUILayerRoot;
        private bool mIsVisible = true;

        public UILayerController(GameObject uiLayerRoot) : base(true)
        {
            mUILayerRoot = uiLayerRoot;
        }

        public static void LoadResource(ValleTra.UI.Manager.ResourceManager resourceManager, Action onLoaded)
        {
            sIsResourceLoaded = true;
            if (onLoaded != null)
            {
                onLoaded();
            }
        }

        public static bool IsResourceLoaded()
        {
            return sIsResourceLoaded;
        }

        public bool IsVisible { get { return mIsVisible; } }

        protected override string LogTag()
        {
            return "UILayerController";
        }

        public void SetVisible(bool isVisible)
        {
            mIsVisible = isVisible;
            if (mUILayerRoot != null)
            {
                mUILayerRoot.SetActive(isVisible);
            }
        }
    }
}
