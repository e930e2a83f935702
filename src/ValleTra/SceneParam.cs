using ValleTra.TwoD;

namespace ValleTra
{
    /// <summary>
    /// Parameter handed on when the scene switches.
    /// </summary>
    public class SceneParam
    {
        public PanelParam PanelParam { get; private set; }

        public SceneParam(PanelParam panelParam)
        {
            PanelParam = panelParam;
        }
    }
}
