/*
 * Shows the login page through one lazily created controller. The first Show loads the login
 * prefab from an asset bundle and places an instance under a new wrapper object in the UI widget
 * layer. It then attaches the viewer and widget components and calls Show again. Later calls skip
 * loading and show the existing widget. The prefab field is static and shared. Destroy clears it
 * and the widget, so the next Show loads the prefab again.
 */
using System;
using UnityEngine;
using Wellalia;

namespace ValleTra
{
    public class LoginController : UFOSubPageController
    {
        protected static GameObject mPrefab;
        protected string mABName = "threeDLogin";
        protected string mPrefabName = "SignIn";
        private LoginWidget mLoginWidget;
        /// <summary>
        /// Created on the first GetInstance call and reused afterwards.
        /// </summary>
        private static LoginController mLoginController;

        public LoginController() {
        }

        public static LoginController GetInstance () {
            if (mLoginController == null) {
                mLoginController = new LoginController();
            }
            return mLoginController;
        }

        /// <summary>
        /// Both mPrefab and mLoginWidget are set before Show(null), so that call takes the
        /// already-loaded branch; the widget receives the original param, but the base Show
        /// receives null.
        /// </summary>
        private void LoadResourceDone (object param) {
            mPrefab.AddComponent<LoginWidgetViewer>();
            mLoginWidget = mPrefab.AddComponent<LoginWidget>();
            mLoginWidget.UpdateContent(param);
            Show(null);
        }

        public override void Show(object param, bool bBackFromFilm = false) {
            Quaternion rotation = Quaternion.identity;
            // A caller may pass a tuple of a flag and a rotation; the flag replaces param and the
            // rotation is applied to the wrapper once the prefab is loaded.
            if (param is WellaliaTuple<bool, Quaternion>) {
                WellaliaTuple<bool, Quaternion> loginTuple = (WellaliaTuple<bool, Quaternion>)param;
                param = loginTuple.Item1;
                rotation = loginTuple.Item2;
            }
            if (null == mPrefab || null == mLoginWidget) {
                ScriptManager.GetInstance().ResMgr.LoadPrefab (mABName, mPrefabName, delegate(UnityEngine.Object[] objs) {
                    // If a prefab already exists when the load completes, for example after a
                    // second Show started another load, nothing is instantiated again.
                    if (mPrefab) {
                        return;
                    }
                    GameObject prefab = objs[0] as GameObject;
                    GameObject wrapper = new GameObject("LoginModule");
                    wrapper.transform.SetParent(ScriptManager.GetInstance().UIWidgetLayer.transform);
                    // Placed 0.2 units below the wrapper's origin, before it is parented.
                    mPrefab = GameObject.Instantiate(prefab, new Vector3(0f, -0.2f, 0f), Quaternion.identity) as GameObject;
                    mPrefab.transform.SetParent (wrapper.transform);
					mPrefab.transform.SetAsLastSibling ();
                    wrapper.transform.rotation = rotation;
                    LoadResourceDone(param);
                });
            }
            else {
                base.Show (param, false);
                mLoginWidget.Show(true);
            }
        }

        public override void Hide () {
            if (mLoginWidget != null) {
                base.Hide ();
                mLoginWidget.Destroy();
            }
        }

        public override void Destroy () {
            base.Destroy ();
            // Hide runs after the base cleanup and only acts while the widget reference is still
            // set, which is why mLoginWidget is cleared last.
            Hide ();
            GameObject.Destroy(mPrefab);
            mPrefab = null;
            mLoginWidget = null;
        }
    }
}
