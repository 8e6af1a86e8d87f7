/*
 * Gives ComWrappers the identifier and fixed-address vtable of IFrame3Impl; the Guid is built from
 * its 16 bytes in Guid's own byte order.
 */
#pragma warning disable CS8981, SYSLIB1054

internal class Frame3InterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
  public static unsafe void** ManagedVirtualMethodTable
  {
    get
    {
      return (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IFrame3Impl.Vtable);
    }
  }

  public static global::System.Guid Iid { get; } = new([204, 130, 13, 181, 40, 204, 29, 72, 150, 20, 203, 4, 136, 149, 230, 160]);
}
