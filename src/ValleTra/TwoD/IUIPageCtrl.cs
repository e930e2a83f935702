using UnityEngine;

namespace ValleTra.TwoD
{
    /// <summary>
    /// 2D Panel 接口
    /// </summary>
    public interface IUIPageCtrl
    {
        //Panel 状态
        PanelStatus PanelStatus { get; set; }
        //是否资料资源被销毁
        bool ResourcesDesroyed { get; set; }
        
        //统计页面名称
        string StatisticsUiPageName { get; }
        //对应Panel AB 名称
        string AbName { get; }
        //Panel Prefab 资源
        string UiPanelAssetName { get; }
        //Panel类型
        UiPanelType UiPanel { get; set; }
        //Panel在3d转2d时，ui页面对应的object
        GameObject UiPageObj { get; set; }
        //toast类
        Toast Toast { get; set; }
        //panel所在的层级
        LayerType UiLayerType { get; }

        //方法
        /// <summary>
        /// 响应加载完成回调
        /// </summary>
        void OnCreate(PanelParam param);
        /// <summary>
        /// 显示接口
        /// </summary>
        /// <param name="param"></param>
        void OnShow(PanelParam param);
        /// <summary>
        /// 隐藏接口
        /// </summary>
        /// <param name="param"></param>
        void OnHide(PanelParam param);


        /// <summary>
        /// 响应加载资料被清，因为切换到VR模式
        /// </summary>
        void OnReloadResources();

        /// <summary>
        /// Pairs with OnReloadResources; ResourcesDesroyed is settable so the caller can record
        /// which state the panel is in.
        /// </summary>
        void OnDestroyResources();

        /// <summary>
        /// 系统返回键触发此接口
        /// </summary>
        void OnBack();

        /// <summary>
        /// panel被关闭触发此接口
        /// </summary>
        /// <param name="srcPanel">打开被关闭面板后，所依附的面板</param>
        /// <returns>如果返回值为false,则关闭自已,反之则不关闭</returns>
        bool OnClose(UiPanelType srcPanel);

        /// <summary>
        /// 响应panel销毁
        /// </summary>
        /// <param name="panelParam">panel 参数</param>
        /// <returns>销毁前的panel参数</returns>
        object OnDestroy(PanelParam panelParam);
    }
}
