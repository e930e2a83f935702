/*
 * Device parameters: four Fov values, separation, offset, screen distance and two coefficients as
 * floats, plus an integer alignment.
 */
namespace ValleTra
{
    public interface IDeviceAdaptService
    {
        float GetFovOuter();

        float GetFovUpper();

        float GetFovInner();

        float GetFovLower();

        float GetSeparation();

        float GetOffset();

        float GetScreenDistance();

        int GetAlignment();

        float GetCof1();

        float GetCof2();
    }
}
