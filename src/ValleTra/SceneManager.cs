using System.Collections.Generic;
using UnityEngine;
using ValleTra.NativePanel;

namespace ValleTra
{
    /// <summary>
    /// Switches between the 2D and the 3D scene and remembers the way back. The 2D scene is the
    /// phone side's: entering it hides the 3D widgets and hands the scene parameter's native panel,
    /// else the app's 2D side, to the phone; the 3D scene is entered from there, so going back with
    /// no scene before leaves for the 2D scene.
    /// </summary>
    public class SceneManager : MonoBehaviour
    {
        private readonly Stack<SceneType> mPreviousScenes = new Stack<SceneType>();
        private SceneType mCurrentSceneType = SceneType.None;
        private readonly INativePanelUtil mNativePanelUtil = new AndroidNativePanelUtil();
        private GameObject mThreeDRoot;

        public SceneType CurrentSceneType { get { return mCurrentSceneType; } }

        void Start()
        {
            SwithchToScene(SceneType.ThreeDScene, SceneEntryPoint.ThreeD, null);
        }

        public void SwithchToScene(SceneType sceneType, SceneEntryPoint entryPoint, SceneParam sceneParam)
        {
            if (sceneType == mCurrentSceneType)
            {
                return;
            }
            if (mCurrentSceneType != SceneType.None)
            {
                mPreviousScenes.Push(mCurrentSceneType);
            }
            EnterScene(sceneType, entryPoint, sceneParam);
        }

        public void SwitchToPreviousScene()
        {
            if (mPreviousScenes.Count > 0)
            {
                EnterScene(mPreviousScenes.Pop(), SceneEntryPoint.None, null);
            }
            else
            {
                SwithchToScene(SceneType.TwoDScene, SceneEntryPoint.TwoD, null);
            }
        }

        private void EnterScene(SceneType sceneType, SceneEntryPoint entryPoint, SceneParam sceneParam)
        {
            DordatorLog.LogKeyInfo("SceneManager: " + mCurrentSceneType + " -> " + sceneType + " (" + entryPoint + ")");
            mCurrentSceneType = sceneType;
            if (sceneType == SceneType.TwoDScene)
            {
                mThreeDRoot = GameObject.Find("ThreeDWidgets") ?? mThreeDRoot;
                if (mThreeDRoot != null)
                {
                    mThreeDRoot.SetActive(false);
                }
                NativePanelCtrl.NativePanelParam panel = sceneParam != null && sceneParam.PanelParam != null ? sceneParam.PanelParam.NativePanelParam : null;
                if (panel != null && panel.nativePanelName.Length > 0)
                {
                    mNativePanelUtil.OpenNativePanel(panel.nativePanelName, JsonUtility.ToJson(panel));
                }
                else
                {
                    mNativePanelUtil.FinishUnity(false, entryPoint.ToString());
                }
                return;
            }
            if (mThreeDRoot != null)
            {
                mThreeDRoot.SetActive(true);
            }
            if (sceneType == SceneType.ThreeDScene && ThreeD.ViewManager.GetInstance().CurrentView == ThreeD.ViewType.None)
            {
                // The camera rig is made on the controller's first use.
                ScriptManager.GetInstance().CameraController.ToString();
                ThreeD.ViewManager.GetInstance().SwithchToView(ThreeD.ViewType.SelectFilm, ThreeD.PageType.Recommend, ThreeD.WidgetType.None, null);
            }
        }
    }
}
