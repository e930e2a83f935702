/*
 * Native bridge: open a named activity with a string parameter, or finish Unity with an
 * isRealFinish flag and parameter.
 */
namespace ValleTra.NativePanel
{
	public interface INativePanelUtil
	{
		void OpenNativePanel (string activityName, string param);

		void FinishUnity (bool isRealFinish, string param);

	}
}
