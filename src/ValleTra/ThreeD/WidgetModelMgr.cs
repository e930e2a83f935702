using System.Collections.Generic;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// Hands out the widget models, one per widget type and page, created on first use.
    /// </summary>
    public static class WidgetModelMgr
    {
        // WidgetType -> model class name (see WidgetCtrlManager.CreateByClassName). Models written
        // later add their entry here.
        private static readonly Dictionary<WidgetType, string> sModelTable = new Dictionary<WidgetType, string>
        {
            { WidgetType.PrimaryHistory, "PrimaryHistoryModel" },
            { WidgetType.PrimaryRecommend, "PrimaryRecommendModel" },
            { WidgetType.LeftRecommend, "LeftRecommendCardModel" },
            { WidgetType.RightRecommend, "RightRecommendCardModel" },
            { WidgetType.DownloadIndex, "DownloadPanelModel" },
            { WidgetType.DownloadPlay, "DownloadPanelModel" },
            { WidgetType.Anthologies, "DownloadPanelModel" },
            { WidgetType.VideoPlay, "VideoPlayWidgetModel" },
            { WidgetType.GiftGiving, "GiftGivingWidgetModel" },
        };

        private static readonly Dictionary<(WidgetType, PageType), IWidgetModel> sModels = new Dictionary<(WidgetType, PageType), IWidgetModel>();

        public static IWidgetModel GetWidgetModel(WidgetType widgetType, PageType pageType)
        {
            IWidgetModel model;
            if (!sModels.TryGetValue((widgetType, pageType), out model))
            {
                string className;
                sModelTable.TryGetValue(widgetType, out className);
                model = WidgetCtrlManager.CreateByClassName<IWidgetModel>(className);
                if (model == null)
                {
                    DordatorLog.LogWarning("WidgetModelMgr: no model for " + widgetType);
                    return null;
                }
                sModels.Add((widgetType, pageType), model);
            }
            return model;
        }
    }
}
