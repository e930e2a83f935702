namespace ValleTra
{
    public enum UiStatus
    {
        /// <summary>
        /// The success values run from 0 to 2. Errors start at 100, so any value of 100 or more is
        /// a failure.
        /// </summary>
        UiStatusOK = 0,
        UiStatusOKNoData = 1, // ok with no data, will not return data when in this case.

        /// <summary>
        /// Once this status is returned, no further API calls may be made.
        /// </summary>
        UiStatusAppQuit = 2,  // app exit, do not call any api after this.

        UiStatusError = 100,

        UiStatusErrorNotReady = 101,  // view not ready, may call pre function first.
        UiStatusErrorInvalidParamter = 102,  // something wrong with input parameter.
        UiStatusErrorInvalidKeyInput = 103,  // something wrong with input key event.
        UiStatusErrorTimeout = 104,   // time out.
       
        UiStatusErrorConnectionLost = 105,    // lost connection with server.
        UiStatusErrorServerInvalid = 106,     // server address does not exist in config file.
        UiStatusErrorVideoPlayFailed = 107,   // video play failed return.
    }
}
