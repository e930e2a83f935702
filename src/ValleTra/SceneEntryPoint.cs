/*
 * Entry points numbered implicitly from None 0 to Cinema 13, so reordering renumbers them.
 */
namespace ValleTra
{
	public enum SceneEntryPoint
	{
		None = 0,

		// 性能测试场景
		TwoD,
		Recommend,
		// 平台场景
		GameRecommend,
		Setting,
		Webview,
		SearchResult,
		LandscapeGuide,
		BuyVIPOnIOS,
		My,
		TopicDetail,
		NativePanel,

		// 物理层场景
		ThreeD,
		Cinema
	}
}
