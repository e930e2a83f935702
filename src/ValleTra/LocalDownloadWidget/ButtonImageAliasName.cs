/*
 * Button image names numbered from PlayVideo 0 in declaration order, so inserting a member shifts
 * every later value.
 */
namespace ValleTra.LocalDownloadWidget
{
    public enum ButtonImageAliasName
    {
        PlayVideo = 0,
        DownStart,
        DownPuase,
        ProgressDown,
        ProgressPause,
        CheckBoxSelect,
        CheckBoxUnSelect,
        EditNormal,
        EditFocus,
        CancelNormal,
        CancelFocus,
        ListArrowFocus,
        ListArrowNormal,
        DeleteNormal,
        DeleteDisable,
        SelectAll,
        CancelSelectAll
    }
}
