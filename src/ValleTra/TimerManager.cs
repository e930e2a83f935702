namespace ValleTra
{
    /// <summary>
    /// Scene-side timers (ScriptManager.TimerMgr), run by the timer service.
    /// </summary>
    public class TimerManager
    {
        public int RegisterTimer(TimerService.Timer timer)
        {
            return VRServiceManager.GetTimerService().RegisterTimer(timer);
        }
    }
}
