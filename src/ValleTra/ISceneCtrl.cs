/*
 * Scene transition hooks: the OnTo methods take an Action callback, the past-tense ones don't;
 * entering adds isBackToPreviousScene, and SceneParam defaults to null.
 */
using System;
namespace ValleTra
{
	public interface ISceneCtrl
	{
		void OnToExitScene(SceneEntryPoint sceneEntryPoint, Action callBack, SceneParam sceneParam = null);

		void OnExitedScene(SceneEntryPoint sceneEntryPoint, SceneParam sceneParam = null);

		void OnToEnterScene(SceneEntryPoint sceneEntryPoint, Action callBack, bool isBackToPreviousScene, SceneParam sceneParam = null);

		void OnEnteredScene(SceneEntryPoint sceneEntryPoint, bool isBackToPreviousScene, SceneParam sceneParam = null);
	}
}
