using System;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// 3D View 控制接口
    /// </summary>
    public interface IViewCtrl
    {
        //统计name
        string StatisticsViewName { get; }
        //调用 Page 接口
        void OnShow(Navigator nav, Action showDone);
        /// <summary>
        /// Completion is signalled by invoking hideDone, so an implementation that never calls it
        /// leaves the caller waiting.
        /// </summary>
        void OnHide(Navigator nav, Action hideDone);
        /// <summary>
        /// destroyDone must be invoked once teardown finishes, the same callback rule as show and
        /// hide.
        /// </summary>
        void OnDestroy(Navigator nav, Action destroyDone);
    }
}
