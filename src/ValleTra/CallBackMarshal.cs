/*
 * Defines a callback signature that native code can call, passing the struct by reference.
 */
using System.Runtime.InteropServices;

namespace ValleTra
{
    /// <summary>
    /// Cdecl lets the unmanaged caller use this delegate as a C function pointer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void CallBackMarshal(ref qv_lanlario_reclive_abstract StructData);
}
