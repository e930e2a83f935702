/*
 * A ListWidget specialization that names its asset, takes its statistics name from GetBlock, and
 * identifies itself by CardUtils.Module205 and WidgetType.LandscapeList.
 */
using UnityEngine;
using LitJson;
using ValleTra.ThreeD;

namespace ValleTra
{
    public class LandscapeListWidget : ListWidget
    {
        public override string AssetName { get { return "ListPageLandScape"; } }
        public override string StatisticsWidgetName { get { return GetBlock(); } }

        public override int ModuelID()
        {
            return CardUtils.Module205;
        }

        public override WidgetType GetWidgetType()
        {
            return WidgetType.LandscapeList;
        }
    }
}
