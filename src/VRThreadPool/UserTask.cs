/*
 * Signature of a work item that takes one object parameter and returns an object result.
 */
namespace VRThreadPool
{
    public delegate object UserTask(object param);
}
