/*
 * Bridges native WebView2 callers into managed implementations of service-worker,
 * certificate-error and permission interfaces. Each shim interface holds a fixed-address vtable
 * struct and static unmanaged entry points. Native code calls an entry point with a
 * ComInterfaceDispatch pointer; the entry point recovers the managed object with
 * ComInterfaceDispatch.GetInstance, wraps any incoming COM pointers as managed objects, calls the
 * managed method and returns its HRESULT as a raw int. Each marshaller class exposes a vtable
 * address and an interface IID through IIUnknownInterfaceType, so the COM wrapper machinery can
 * pair an IID with the table native callers will use. Exceptions never escape an entry point; they
 * are turned into HRESULT failure codes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using WebView2;
using ComInterfaceDispatch = System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch;

/// <summary>
/// DynamicInterfaceCastableImplementation lets a managed object that implements
/// IDynamicInterfaceCastable be cast to the handler interface and pick up these members at run
/// time. The static ABI_Invoke below is the native-facing side of the unregistering event handler.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServiceWorkerRegistrationUnregisteringHandlerShim : ICoreWebView2ServiceWorkerRegistrationUnregisteringEventHandler
{
    #region Unmanaged
    /// <summary>
    /// The runtime keeps this static struct at one address for the life of the process. The
    /// marshaller relies on that when it hands out a raw pointer to it, because a static that could
    /// move would leave native callers holding a stale vtable pointer.
    /// </summary>
    [FixedAddressValueType]
    public static readonly ServiceWorkerRegistrationUnregisteringHandlerVtable Vtable;

    /// <summary>
    /// Native code calls this through a function pointer using the member-function calling
    /// convention, so the parameters must match the native slot exactly. The dispatch pointer
    /// stands in for this, followed by sender and args as raw COM pointers. UnmanagedCallersOnly
    /// methods cannot be called directly from managed code.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        ICoreWebView2ServiceWorkerRegistration sender = default;
        IUnknown args = default;
        try
        {
            // The args pointer is wrapped as a bare IUnknown by the caching
            // ComInterfaceMarshaller, so an existing wrapper for that pointer can be reused. The
            // sender goes through UniqueComInterfaceMarshaller, which creates a fresh wrapper that
            // is not shared with other calls.
            args = ComInterfaceMarshaller<IUnknown>.ConvertToManaged(__args_native);
            sender = UniqueComInterfaceMarshaller<ICoreWebView2ServiceWorkerRegistration>.ConvertToManaged(__sender_native);
            // GetInstance recovers the managed handler behind this COM identity. Its HRESULT
            // result is reinterpreted bit for bit as the int the native caller expects, so a
            // failure code from the handler reaches the caller unchanged.
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerRegistrationUnregisteringEventHandler>(__this_native).Invoke(sender, args));
        }
        catch (Exception e)
        {
            // An exception unwinding out of an UnmanagedCallersOnly method would bring down the
            // process, so it is mapped to an HRESULT instead. The caller receives the exception's
            // own HResult value.
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

/// <summary>
/// Pairs the unregistering-handler vtable with its IID for the COM wrapper infrastructure, which
/// reads both statics when it builds a native view of a managed handler.
/// </summary>
internal class ServiceWorkerRegistrationUnregisteringHandlerMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// Taking the address with in avoids copying the readonly struct, so the pointer refers to the
    /// field itself. It stays valid because the field has a fixed address.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerRegistrationUnregisteringHandlerShim.Vtable);

    /// <summary>
    /// This is the IID native callers pass to QueryInterface to reach this vtable, so it must match
    /// the native interface definition exactly.
    /// </summary>
    public static Guid Iid { get; } = new Guid("bec01d14-6ad9-5257-9ff6-84f01baa0cca");
}

/// <summary>
/// Lets native code call into a managed service worker manager. Entry points are defined here for
/// listing registrations, listing registrations filtered by scope, and removing a
/// ServiceWorkerRegistered subscription.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServiceWorkerManagerShim : ICoreWebView2ServiceWorkerManager
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly ServiceWorkerManagerVtable Vtable;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_GetServiceWorkerRegistrations(ComInterfaceDispatch* __this_native, void* __handler_native)
    {
        ICoreWebView2GetServiceWorkerRegistrationsCompletedHandler handler = default;
        try
        {
            // The completion handler arrives as a raw pointer and is wrapped as a unique managed
            // object before the manager sees it. The manager's implementation receives that
            // wrapper and decides when to invoke it.
            handler = UniqueComInterfaceMarshaller<ICoreWebView2GetServiceWorkerRegistrationsCompletedHandler>.ConvertToManaged(__handler_native);
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerManager>(__this_native).GetServiceWorkerRegistrations(handler));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }

    /// <summary>
    /// Same flow as ABI_GetServiceWorkerRegistrations, with an extra scope string placed ahead of
    /// the handler pointer in the native signature.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_GetServiceWorkerRegistrationsForScope(ComInterfaceDispatch* __this_native, PWSTR scopeUri, void* __handler_native)
    {
        ICoreWebView2GetServiceWorkerRegistrationsCompletedHandler handler = default;
        try
        {
            handler = UniqueComInterfaceMarshaller<ICoreWebView2GetServiceWorkerRegistrationsCompletedHandler>.ConvertToManaged(__handler_native);
            // scopeUri is forwarded as the native string pointer without being copied into a
            // managed string. Under COM in-parameter rules the caller owns that memory, and it is
            // only guaranteed to be valid for the duration of this call.
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerManager>(__this_native).GetServiceWorkerRegistrationsForScope(scopeUri, handler));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }

    /// <summary>
    /// The token arrives by value and needs no conversion, so nothing is wrapped before the call.
    /// Any failure reported by the implementation, or any exception it throws, becomes the returned
    /// HRESULT.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_remove_ServiceWorkerRegistered(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        try
        {
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerManager>(__this_native).remove_ServiceWorkerRegistered(token));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

internal class ServiceWorkerManagerMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerManagerShim.Vtable);

    public static Guid Iid { get; } = new Guid("a2d52fd4-9b10-5971-8499-c67d1560f47a");
}

/// <summary>
/// Follows the same bridging steps as the unregistering handler shim. The difference is that the
/// event args here are a typed activated-event-args wrapper rather than a bare IUnknown.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServiceWorkerActivatedHandlerShim : ICoreWebView2ServiceWorkerActivatedEventHandler
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly ServiceWorkerActivatedHandlerVtable Vtable;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        ICoreWebView2ServiceWorkerRegistration sender = default;
        ICoreWebView2ServiceWorkerActivatedEventArgs args = default;
        try
        {
            // Both pointers go through UniqueComInterfaceMarshaller, so the handler receives
            // wrappers created for this call rather than cached ones.
            args = UniqueComInterfaceMarshaller<ICoreWebView2ServiceWorkerActivatedEventArgs>.ConvertToManaged(__args_native);
            sender = UniqueComInterfaceMarshaller<ICoreWebView2ServiceWorkerRegistration>.ConvertToManaged(__sender_native);
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerActivatedEventHandler>(__this_native).Invoke(sender, args));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

internal class ServiceWorkerActivatedHandlerMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerActivatedHandlerShim.Vtable);

    public static Guid Iid { get; } = new Guid("ecaa9897-769d-5ece-a1e5-8859818caf86");
}

/// <summary>
/// Native side of the service worker web message handler. Unlike the registration events, the
/// sender here is the service worker itself, and the args use the general web-message-received args
/// interface.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServiceWorkerWebMessageHandlerShim : ICoreWebView2ServiceWorkerWebMessageReceivedEventHandler
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly ServiceWorkerWebMessageHandlerVtable Vtable;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        ICoreWebView2ServiceWorker sender = default;
        ICoreWebView2WebMessageReceivedEventArgs args = default;
        try
        {
            // Args are wrapped before the sender, the same order every Invoke entry point in this
            // file uses.
            args = UniqueComInterfaceMarshaller<ICoreWebView2WebMessageReceivedEventArgs>.ConvertToManaged(__args_native);
            sender = UniqueComInterfaceMarshaller<ICoreWebView2ServiceWorker>.ConvertToManaged(__sender_native);
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerWebMessageReceivedEventHandler>(__this_native).Invoke(sender, args));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

internal class ServiceWorkerWebMessageHandlerMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerWebMessageHandlerShim.Vtable);

    public static Guid Iid { get; } = new Guid("65f0a1a6-a295-5a9f-8041-70db71566f98");
}

/// <summary>
/// Native side of the service worker destroying handler. Its sender is the service worker, and its
/// args are passed through as an untyped IUnknown.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServiceWorkerDestroyingHandlerShim : ICoreWebView2ServiceWorkerDestroyingEventHandler
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly ServiceWorkerDestroyingHandlerVtable Vtable;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        ICoreWebView2ServiceWorker sender = default;
        IUnknown args = default;
        try
        {
            // Because the args are an IUnknown, the caching marshaller is used here as well,
            // matching the unregistering handler rather than the typed-args handlers.
            args = ComInterfaceMarshaller<IUnknown>.ConvertToManaged(__args_native);
            sender = UniqueComInterfaceMarshaller<ICoreWebView2ServiceWorker>.ConvertToManaged(__sender_native);
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerDestroyingEventHandler>(__this_native).Invoke(sender, args));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

internal class ServiceWorkerDestroyingHandlerMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerDestroyingHandlerShim.Vtable);

    public static Guid Iid { get; } = new Guid("c7528449-5674-5e34-b990-ff4cef046214");
}

/// <summary>
/// Native side of the registered handler. The sender is an ICoreWebView2ServiceWorkerManager
/// wrapper, which is the interface whose remove_ServiceWorkerRegistered entry point appears in the
/// manager shim above.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServiceWorkerRegisteredHandlerShim : ICoreWebView2ServiceWorkerRegisteredEventHandler
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly ServiceWorkerRegisteredHandlerVtable Vtable;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        ICoreWebView2ServiceWorkerManager sender = default;
        ICoreWebView2ServiceWorkerRegisteredEventArgs args = default;
        try
        {
            args = UniqueComInterfaceMarshaller<ICoreWebView2ServiceWorkerRegisteredEventArgs>.ConvertToManaged(__args_native);
            sender = UniqueComInterfaceMarshaller<ICoreWebView2ServiceWorkerManager>.ConvertToManaged(__sender_native);
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerRegisteredEventHandler>(__this_native).Invoke(sender, args));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

internal class ServiceWorkerRegisteredHandlerMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerRegisteredHandlerShim.Vtable);

    public static Guid Iid { get; } = new Guid("c024c910-4df2-54a3-b5c1-6152ca0e4577");
}

/// <summary>
/// Lets native code reach a managed service worker registration to remove its activated and
/// unregistering subscriptions by token.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServiceWorkerRegistrationShim : ICoreWebView2ServiceWorkerRegistration
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly ServiceWorkerRegistrationVtable Vtable;

    /// <summary>
    /// The token is handed straight to the implementation. Whether an unknown or duplicate token
    /// counts as an error depends on the HRESULT that the implementation returns.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_remove_ServiceWorkerActivated(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        try
        {
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerRegistration>(__this_native).remove_ServiceWorkerActivated(token));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_remove_Unregistering(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        try
        {
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorkerRegistration>(__this_native).remove_Unregistering(token));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

internal class ServiceWorkerRegistrationMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerRegistrationShim.Vtable);

    public static Guid Iid { get; } = new Guid("06003f5e-af92-5e7e-b497-3fa167dd37c2");
}

/// <summary>
/// Lets native code post JSON or plain-string messages to a managed service worker and remove its
/// message and destroying subscriptions.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServiceWorkerShim : ICoreWebView2ServiceWorker
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly ServiceWorkerVtable Vtable;

    /// <summary>
    /// The JSON text is passed to the implementation as a raw PWSTR, with the same caller-owned
    /// lifetime as scopeUri in the manager shim.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_PostWebMessageAsJson(ComInterfaceDispatch* __this_native, PWSTR webMessageAsJson)
    {
        try
        {
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorker>(__this_native).PostWebMessageAsJson(webMessageAsJson));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }

    /// <summary>
    /// Identical to the JSON variant apart from the method called, so a plain string and a JSON
    /// string reach the implementation in the same form.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_PostWebMessageAsString(ComInterfaceDispatch* __this_native, PWSTR webMessageAsString)
    {
        try
        {
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorker>(__this_native).PostWebMessageAsString(webMessageAsString));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }

    /// <summary>
    /// Removes a WebMessageReceived subscription. Passing the token is all that happens here; all
    /// bookkeeping happens in the implementation.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_remove_WebMessageReceived(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        try
        {
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorker>(__this_native).remove_WebMessageReceived(token));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_remove_Destroying(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        try
        {
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServiceWorker>(__this_native).remove_Destroying(token));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

/// <summary>
/// Pairs the service worker IID with a vtable for the COM wrapper infrastructure.
/// </summary>
internal class ServiceWorkerMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// The table address is read from ServiceWorkerBaseShim.Vtable, so native callers using this
    /// IID dispatch through that table's layout.
    /// </summary>
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerBaseShim.Vtable);

    public static Guid Iid { get; } = new Guid("5685c4b6-a514-58b2-9721-b61ef4ccd9d8");
}

/// <summary>
/// Native side of the certificate-error event args. A native caller sets the chosen action through
/// put_Action.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServerCertificateErrorArgsShim : ICoreWebView2ServerCertificateErrorDetectedEventArgs
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly EmptyComInterfaceTwoVtable Vtable;

    /// <summary>
    /// The action enum crosses the boundary as-is, because an enum is blittable and needs no
    /// marshalling.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_put_Action(ComInterfaceDispatch* __this_native, COREWEBVIEW2_SERVER_CERTIFICATE_ERROR_ACTION value)
    {
        try
        {
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServerCertificateErrorDetectedEventArgs>(__this_native).put_Action(value));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

internal class ServerCertificateErrorArgsMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServerCertificateErrorArgsShim.Vtable);

    public static Guid Iid { get; } = new Guid("969b3a26-d85e-4795-8199-fef57344da22");
}

/// <summary>
/// Native side of the certificate-error handler. The sender is wrapped as the core ICoreWebView2
/// interface, and the args are wrapped as the certificate-error args interface.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface ServerCertificateErrorHandlerShim : ICoreWebView2ServerCertificateErrorDetectedEventHandler
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly ServerCertificateErrorHandlerVtable Vtable;

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        ICoreWebView2 sender = default;
        ICoreWebView2ServerCertificateErrorDetectedEventArgs args = default;
        try
        {
            args = UniqueComInterfaceMarshaller<ICoreWebView2ServerCertificateErrorDetectedEventArgs>.ConvertToManaged(__args_native);
            sender = UniqueComInterfaceMarshaller<ICoreWebView2>.ConvertToManaged(__sender_native);
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2ServerCertificateErrorDetectedEventHandler>(__this_native).Invoke(sender, args));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

internal class ServerCertificateErrorHandlerMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServerCertificateErrorHandlerShim.Vtable);

    public static Guid Iid { get; } = new Guid("245a7bb7-7c31-582d-95ee-0f2d99d2f5b0");
}

/// <summary>
/// Native side of the completion callback for a permission-state change.
/// </summary>
[DynamicInterfaceCastableImplementation]
internal interface SetPermissionStateHandlerShim : ICoreWebView2SetPermissionStateCompletedHandler
{
    #region Unmanaged
    [FixedAddressValueType]
    public static readonly SetPermissionStateHandlerVtable Vtable;

    /// <summary>
    /// The callback carries only a status code as a plain int, so there are no COM pointers to
    /// wrap.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static unsafe int ABI_Invoke(ComInterfaceDispatch* __this_native, int __errorCode_native)
    {
        HRESULT errorCode = default;
        try
        {
            // The int is reinterpreted as an HRESULT so the handler can test success or failure.
            // By HRESULT convention, 0 is success and any value with the high bit set, which is
            // negative as an int, is a failure.
            errorCode = Unsafe.BitCast<int, HRESULT>(__errorCode_native);
            return Unsafe.BitCast<HRESULT, int>(ComInterfaceDispatch.GetInstance<ICoreWebView2SetPermissionStateCompletedHandler>(__this_native).Invoke(errorCode));
        }
        catch (Exception e)
        {
            return ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }
    }
    #endregion
}

/// <summary>
/// Pairs the permission-completion IID with SetPermissionStateHandlerShim's vtable.
/// </summary>
internal class SetPermissionStateHandlerMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in SetPermissionStateHandlerShim.Vtable);

    public static Guid Iid { get; } = new Guid("fc77fb30-9c9e-4076-b8c7-7644a703ca1b");
}

/// <summary>
/// Pairs the registered-event-args IID with the vtable held by ServiceWorkerRegisteredArgsShim.
/// </summary>
internal class ServiceWorkerRegisteredArgsMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerRegisteredArgsShim.Vtable);

    public static Guid Iid { get; } = new Guid("c6172932-407a-553b-b4d1-cdd12605eb6a");
}

/// <summary>
/// Pairs its IID with the vtable held by ServiceWorkerRegistrationRecordShim, using the same static
/// pair as the other marshallers.
/// </summary>
internal class ServiceWorkerRegistrationRecordMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ServiceWorkerRegistrationRecordShim.Vtable);

    public static Guid Iid { get; } = new Guid("83d8cfa9-ef83-5447-9431-91c203c4c9d8");
}

/// <summary>
/// Pairs its IID with the vtable held by ICoreWebView2SettingsComImpl. Native callers that query
/// for this IID dispatch through that table.
/// </summary>
internal class CompletedHandlerMarshaller : IIUnknownInterfaceType
{
    public static unsafe void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ICoreWebView2SettingsComImpl.Vtable);

    public static Guid Iid { get; } = new Guid("e562e4f0-d7fa-43ac-8d71-c05150499f00");
}
