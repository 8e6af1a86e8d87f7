/*
 * Pairs a 16-byte interface identifier with the address of ICoreWebView2Frame4Implementation's
 * static Vtable, the two values IIUnknownInterfaceType asks ComWrappers-based COM support to
 * supply.
 */
#pragma warning disable CS8981, SYSLIB1054

internal class CoreFrameInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
  public static unsafe void** ManagedVirtualMethodTable
  {
    get
    {
      return (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in ICoreWebView2Frame4Implementation.Vtable);
    }
  }

  public static global::System.Guid Iid { get; } = new([220, 130, 135, 24, 170, 146, 50, 71, 171, 60, 252, 197, 159, 111, 104, 185]);
}
