/// <summary>
/// The names of VR devices that are acceptable
/// </summary>
public class VRDeviceNames
{
    /// <summary>
    /// Values are matched as exact, case-sensitive strings.
    /// </summary>
    public const string None = "None";
    public const string Unknown = "Unknown";
    public const string Oculus = "Oculus";
    public const string PlayStationVR = "PlayStationVR";
}
