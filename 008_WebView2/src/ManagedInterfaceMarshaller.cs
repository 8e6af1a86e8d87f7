/// <summary>
/// Gives the COM source-generated marshalling the interface identifier and the virtual method table
/// pointer for this managed interface.
/// </summary>
internal class ManagedInterfaceMarshaller : System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType {
    /// <summary>
    /// Points at the static Vtable field itself, passed by readonly reference, not at a copy.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable
        => (void**)System.Runtime.CompilerServices.Unsafe.AsPointer<CoreWebView2Vtable10>(in ICoreWebView2Implementation8.Vtable);

    /// <summary>
    /// Built once from the 16 bytes, read in the byte-array Guid constructor's order; later reads
    /// return the stored value.
    /// </summary>
    public static System.Guid Iid
        { get; } = new(new[] { (byte)0x3b, (byte)0xe3, (byte)0xfb, (byte)0x00, (byte)0x07, (byte)0x8c, (byte)0x7c, (byte)0x51, (byte)0xaa, (byte)0x23, (byte)0x0d, (byte)0xdd, (byte)0x4b, (byte)0x5f, (byte)0x6f, (byte)0xa0 });
}
