/*
 * Callback signature that takes one object when a data request finishes.
 */
namespace ValleTra.ThreeD
{
    public delegate void RequestDataDone(object param);
}
