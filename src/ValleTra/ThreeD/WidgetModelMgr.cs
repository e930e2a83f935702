using System;
using System.Collections.Generic;
using ValleTra.ThreeD.Widgets;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// Hands out the widget models, one per widget type and page, created on first use.
    /// </summary>
    public static class WidgetModelMgr
    {
        // WidgetType -> model class. Models written later add their entry here.
        private static readonly Dictionary<WidgetType, Type> sModelTable = new Dictionary<WidgetType, Type>
        {
            { WidgetType.PrimaryHistory, typeof(PrimaryHistoryModel) },
            { WidgetType.PrimaryRecommend, typeof(PrimaryRecommendModel) },
            { WidgetType.LeftRecommend, typeof(LeftRecommendCardModel) },
            { WidgetType.RightRecommend, typeof(RightRecommendCardModel) },
            { WidgetType.DownloadIndex, typeof(DownloadPanelModel) },
            { WidgetType.DownloadPlay, typeof(DownloadPanelModel) },
            { WidgetType.Anthologies, typeof(DownloadPanelModel) },
            { WidgetType.VideoPlay, typeof(VideoPlayWidgetModel) },
            { WidgetType.GiftGiving, typeof(GiftGivingWidgetModel) },
        };

        /// <summary>
        /// Keyed by widget and page, so one widget type on two pages has two models. Nothing here
        /// removes an entry, so models outlive the widgets that use them.
        /// </summary>
        private static readonly Dictionary<(WidgetType, PageType), IWidgetModel> sModels = new Dictionary<(WidgetType, PageType), IWidgetModel>();

        /// <summary>
        /// A type missing from sModelTable gives null and logs a warning on every call, because
        /// nothing is cached for it.
        /// </summary>
        public static IWidgetModel GetWidgetModel(WidgetType widgetType, PageType pageType)
        {
            IWidgetModel model;
            if (!sModels.TryGetValue((widgetType, pageType), out model))
            {
                Type type;
                if (!sModelTable.TryGetValue(widgetType, out type))
                {
                    DordatorLog.LogWarning("WidgetModelMgr: no model for " + widgetType);
                    return null;
                }
                model = (IWidgetModel)Activator.CreateInstance(type);
                sModels.Add((widgetType, pageType), model);
            }
            return model;
        }
    }
}
