/// <summary>
/// Describes one COM interface to the marshaller. The method table is the static Vtable of
/// ICoreWebView2Castable2, and the Iid is built from exactly the 16 bytes the Guid span constructor
/// requires.
/// </summary>
internal class UnknownInterfaceInfo : System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    /// <summary>
    /// Get native IUnknown-derived interface vtable for type <see cref="UnknownInterfaceInfo"/>.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)System.Runtime.CompilerServices.Unsafe.AsPointer(in ICoreWebView2Castable2.Vtable);

    /// <summary>
    /// Gets the interface identifier that identifies the COM interface <see cref="UnknownInterfaceInfo"/>.
    /// </summary>
    public static global::System.Guid Iid { get; } = new global::System.Guid((global::System.ReadOnlySpan<byte>)new byte[] { 184, 104, 98, 128, 151, 248, 133, 86, 136, 229, 196, 95, 202, 11, 26, 72 });
}
