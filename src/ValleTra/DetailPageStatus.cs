/*
 * Detail page states: StatusDisable 0, StatusHide 1, StatusShow 2, StatusBrighten 3.
 */
namespace ValleTra
{
	public enum DetailPageStatus
	{
	    StatusDisable = 0x00,
	    StatusHide = 0x01,
	    StatusShow,
	    StatusBrighten
	}
}
