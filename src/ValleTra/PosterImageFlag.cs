namespace ValleTra
{
	public enum PosterImageFlag
	{
		/// <summary>
		/// The explicit values allow a poster's image source to be stored and compared as an
		/// integer.
		/// </summary>
		None			= 0,    // 海报图流程外部不可见
		ImageFromUrl	= 1,    // 海报图来自网络请求, 第一次进来需要拉取，后面本地需要缓存图片, 同时缓存相应数据对应的到plist文件里
		LoadingTexutre	= 2,    // 加载的时候，loading ;
		ImageFromLocal	= 3,    // 海报图取自本地apk内部分，较少情况会出现。
		ImageFromCache  = 4,    // 海报图取自本地，第一次读取之后进行缓存
	}
}
