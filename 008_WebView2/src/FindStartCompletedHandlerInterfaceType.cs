/// <summary>
/// Reports the identifier and the address of IFindStartCompletedHandlerImpl's fixed-address Vtable,
/// through which native code calls back into the managed completion handler.
/// </summary>
internal class FindStartCompletedHandlerInterfaceType : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
  public static unsafe void** ManagedVirtualMethodTable
  {
    get
    {
      return (void**)global::System.Runtime.CompilerServices.Unsafe.AsPointer(in IFindStartCompletedHandlerImpl.Vtable);
    }
  }

  public static global::System.Guid Iid { get; } = new([175, 236, 144, 106, 176, 68, 217, 91, 143, 7, 25, 103, 225, 123, 233, 251]);
}
