using System.Collections.Generic;
using UnityEngine;

namespace ValleTra
{
    /// <summary>
    /// Switches between the 2D and the 3D scene and remembers the way back.
    /// </summary>
    public class SceneManager : MonoBehaviour
    {
        private readonly Stack<SceneType> mPreviousScenes = new Stack<SceneType>();
        private SceneType mCurrentSceneType = SceneType.None;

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
            EnterScene(sceneType, entryPoint);
        }

        public void SwitchToPreviousScene()
        {
            if (mPreviousScenes.Count > 0)
            {
                EnterScene(mPreviousScenes.Pop(), SceneEntryPoint.None);
            }
        }

        private void EnterScene(SceneType sceneType, SceneEntryPoint entryPoint)
        {
            DordatorLog.LogKeyInfo("SceneManager: " + mCurrentSceneType + " -> " + sceneType + " (" + entryPoint + ")");
            mCurrentSceneType = sceneType;
            if (sceneType == SceneType.ThreeDScene && ThreeD.ViewManager.GetInstance().CurrentView == ThreeD.ViewType.None)
            {
                // The camera rig is made on the controller's first use.
                ScriptManager.GetInstance().CameraController.ToString();
                ThreeD.ViewManager.GetInstance().SwithchToView(ThreeD.ViewType.SelectFilm, ThreeD.PageType.Recommend, ThreeD.WidgetType.None, null);
            }
        }
    }
}
