/// <summary>
/// Base for services that are set up and torn down through Initialize and Uninitialize, which
/// return a Status code where 0 means success; subclasses set mIsInitialized themselves.
/// </summary>
public abstract class VRService
{
    public class Status {
        public const int Succeeded = 0;
        public const int Failed = 1;
        public const int Processing = 2;
    }

    protected bool mIsInitialized = false;
    public bool IsInitialized { get { return mIsInitialized; } }

    // 功能：初始化Service
    // 参数：param； 参数就可以是自定义的保证Service能被初始化的信息
    // 返回：0：成功；非0：失败了
    public abstract int Initialize(object param);

    // 功能：清空Service
    // 返回：0：成功；非0：失败了
    public abstract int Uninitialize();
}
