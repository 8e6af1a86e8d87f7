/*
 * Exposes a static vtable pointer and interface ID, letting COM source-generated marshalling treat
 * this class as an IUnknown-based interface type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.Marshalling;

internal unsafe class VtableInterfaceMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Takes the address of the shared static vtable field, so nothing is copied.
    /// </summary>
    public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer<CoreWebView2Vtable11>(in ICoreWebView2Aggregate.Vtable);

    /// <summary>
    /// The 16 bytes follow the Guid(byte[]) layout.
    /// </summary>
    public static Guid Iid { get; } = new Guid(new byte[] { 129, 3, 229, 98, 245, 91, 168, 81, 170, 224, 242, 10, 58, 156, 138, 144 });
}
