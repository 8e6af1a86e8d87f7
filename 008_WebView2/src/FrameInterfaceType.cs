/*
 * Couples IFrameImpl's fixed-address Vtable with an interface identifier so ComWrappers can give
 * native callers a table for this interface.
 */
#pragma warning disable CS8981, SYSLIB1054

internal class FrameInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
  public static unsafe void** ManagedVirtualMethodTable
  {
    get
    {
      return (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IFrameImpl.Vtable);
    }
  }

  public static global::System.Guid Iid { get; } = new([94, 26, 19, 241, 169, 155, 235, 17, 168, 179, 2, 66, 172, 19, 0, 3]);
}
