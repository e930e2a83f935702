namespace ValleTra
{
    /// <summary>
    /// Card widget for the right recommend row: the left card's widget, filled from the card of
    /// the right module and shown from its own prefab.
    /// </summary>
    public class RightRecommendCardWidget : LeftRecommendCardWidget
    {
        public override string AssetName { get { return "rightRecommendPoster"; } }

        public override int ModuelID()
        {
            return CardUtils.Module203;
        }
    }
}
