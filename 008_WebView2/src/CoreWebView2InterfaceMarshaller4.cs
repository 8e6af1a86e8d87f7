/*
 * Describes a COM interface to the source-generated marshalling system, giving its interface ID
 * and a pointer to the fixed-address vtable declared in ICoreWebView2DynamicImplementation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

class CoreWebView2InterfaceMarshaller4 : IIUnknownInterfaceType
{
    public static Guid Iid { get; } = new (0xb4bc1926, 0x7305, 0x11ee, 0xb9, 0x62, 0x02, 0x42, 0xac, 0x12, 0x00, 0x02);
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ICoreWebView2DynamicImplementation.Vtable);
}
