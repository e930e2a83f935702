namespace ValleTra.ThreeD
{
    /// <summary>
    /// The message handed to a widget's OnMessage. fromWidget names the sender, and the meaning of
    /// param depends on messageKey.
    /// </summary>
    public class WidgetMessageData
    {
        public WidgetType fromWidget;
        public WidgetMessageKey messageKey;
        public object param;

        public WidgetMessageData(WidgetType fromWidget, WidgetMessageKey messageKey, object param)
        {
            this.fromWidget = fromWidget;
            this.messageKey = messageKey;
            this.param = param;
        }
    }
}
