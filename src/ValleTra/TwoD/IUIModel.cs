namespace ValleTra.TwoD
{
    /// <summary>
    /// A single query lets a caller skip showing a model's UI.
    /// </summary>
    public interface IUIModel
    {
        /// <summary>
        /// Model是否需要显示
        /// </summary>
        /// <returns></returns>
        bool IsNeedShow();
    }
}
