/*
 * Gives ComWrappers this interface's identifier and a pointer to IFindOptionsImpl's static Vtable,
 * the table native callers dispatch through for find options.
 */
#pragma warning disable CS8981, SYSLIB1054

internal class FindOptionsInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
  public static unsafe void** ManagedVirtualMethodTable
  {
    get
    {
      return (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IFindOptionsImpl.Vtable);
    }
  }

  public static global::System.Guid Iid { get; } = new([43, 59, 46, 232, 175, 164, 198, 91, 148, 198, 24, 180, 65, 87, 161, 108]);
}
