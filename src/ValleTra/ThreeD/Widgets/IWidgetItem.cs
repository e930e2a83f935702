namespace ValleTra.ThreeD.Widgets
{
    /// <summary>
    /// 3D 列表Item canvas 接口
    /// </summary>
    public interface IWidgetItem
    {

        //方法
        /// <summary>
        /// 响应创建完成
        /// </summary>
        void OnCreate();
        /// <summary>
        /// 响应显示
        /// </summary>
        void OnShow();

        /// <summary>
        /// 响应隐藏
        /// </summary>
        void OnHide();
        /// <summary>
        /// 响应冻结
        /// </summary>
        void OnFreeze();
        
        /// <summary>
        /// 响应解冻结
        /// </summary>
        void OnUnFreeze();
        /// <summary>
        /// 响应解除
        /// </summary>
        void OnDestroy();
        /// <summary>
        /// 响应数据刷新
        /// </summary>
        /// <param name="albums"></param>
        void OnRefreshData(object albums);
    }
}
