/*
 * Links an interface identifier to IFocusChangedHandlerImpl's Vtable; the raw pointer from
 * Unsafe.AsPointer stays valid only because that static field has a fixed address.
 */
#pragma warning disable CS8981, SYSLIB1054

internal class FocusChangedHandlerInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
  public static unsafe void** ManagedVirtualMethodTable
  {
    get
    {
      return (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IFocusChangedHandlerImpl.Vtable);
    }
  }

  public static global::System.Guid Iid { get; } = new([189, 36, 234, 5, 82, 100, 38, 73, 144, 20, 75, 130, 180, 152, 19, 93]);
}
