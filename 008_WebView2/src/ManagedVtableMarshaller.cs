/*
 * Exposes a fixed interface identifier and a pointer to a shared static method table, satisfying
 * IIUnknownInterfaceType so COM marshalling can describe this interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

internal unsafe class ManagedVtableMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Takes the static vtable struct by reference and reinterprets its address as a pointer to
    /// entries, without copying the struct.
    /// </summary>
    public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer<CoreWebView2VtableLayout4>(in ICoreWebView2Bridge2.Vtable);

    public static Guid Iid { get; } = new(
        0x650F917E,
        0xCC16,
        0x5C8C,
        0x92,
        0x87,
        0xB0,
        0xBB,
        0xC8,
        0xA4,
        0xAB,
        0x2C
    );
}
