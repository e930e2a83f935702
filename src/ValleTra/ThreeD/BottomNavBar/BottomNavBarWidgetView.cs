/*
 * In Awake, finds the child at bar/quit, keeps its MenuButton and BoxCollider for the controller,
 * and adds a MenuItemPopout to it. OnDestroy drops both references.
 */
using UnityEngine;
using VRStandardAssets.Menu;

namespace ValleTra.ThreeD.BottomNavBar
{
    /// <summary>
    /// 底部的导航栏View
    /// </summary>
    public class BottomNavBarWidgetView : MonoBehaviour
    {
        public MenuButton QuitButton;
        public BoxCollider QuitButtonBoxCollider;

        private void Awake()
        {
            Transform trans = transform.Find("bar/quit");
            QuitButton = trans.GetComponent<MenuButton>();
            QuitButtonBoxCollider = trans.GetComponent<BoxCollider>();
            trans.gameObject.AddComponent<MenuItemPopout>();
        }

        private void OnDestroy()
        {
            QuitButton = null;
            QuitButtonBoxCollider = null;
        }
    }
}
