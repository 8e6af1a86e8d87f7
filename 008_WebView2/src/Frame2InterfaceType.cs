/*
 * Exposes IFrame2Impl's static Vtable address and the matching interface identifier, as
 * IIUnknownInterfaceType requires for wrapping managed objects.
 */
#pragma warning disable CS8981, SYSLIB1054

internal class Frame2InterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
  public static unsafe void** ManagedVirtualMethodTable
  {
    get
    {
      return (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IFrame2Impl.Vtable);
    }
  }

  public static global::System.Guid Iid { get; } = new([52, 88, 106, 122, 133, 209, 191, 77, 182, 63, 74, 155, 196, 49, 7, 212]);
}
