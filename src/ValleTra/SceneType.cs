/*
 * Scene kinds numbered implicitly: None 0, TwoDScene 1, ThreeDScene 2.
 */
namespace ValleTra
{
	public enum SceneType
	{
		None,
		TwoDScene,
		ThreeDScene
	}
}
