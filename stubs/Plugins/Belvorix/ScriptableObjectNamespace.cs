// Stand-in for the VR platform SDK's Belvorix.ScriptableObject namespace, imported where JoystickControlKeyInfo is used; none of its types is used.
namespace Belvorix.ScriptableObject
{
    internal static class ScriptableObjectNamespace
    {
    }
}
