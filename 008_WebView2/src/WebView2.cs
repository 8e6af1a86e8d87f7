using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using static System.Runtime.InteropServices.ComWrappers;

/// <summary>
/// Provides access to the  <see href="https://docs.microsoft.com/microsoft-edge/webview2/reference/win32/icorewebview2cookiemanager">ICoreWebView2CookieManager</see> interface.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface ICookieManagerAbi : global::WebView2.ICoreWebView2CookieManager
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_GetCookies(ComInterfaceDispatch* __this_native, PWSTR uri, void* __handler_native)
    {
        // Initialized before the try so the variable is definitely assigned when the catch runs;
        // the handler is converted inside the try so a marshalling failure also becomes an error
        // code.
        global::WebView2.ICoreWebView2GetCookiesCompletedHandler __handler = null;

        var __retVal = 0;
        try
        {
            // The handler is a native COM pointer. It is wrapped in a fresh managed object so that
            // the implementation gets its own reference to the callback.
            __handler = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2GetCookiesCompletedHandler>.ConvertToManaged(__handler_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CookieManager>(__this_native).GetCookies(uri, __handler);
        }
        catch (Exception e)
        {
            // Exceptions must never cross the unmanaged boundary from an UnmanagedCallersOnly
            // method, because that would end the process. Every exception is turned into an
            // HRESULT here, and that HRESULT goes back to the native caller.
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        // Zero means success. It is returned only when the managed implementation itself returned
        // zero.
        return __retVal;
    }

    /// <summary>
    /// Same shape as GetCookies: convert the arguments, dispatch to the managed instance, and map
    /// any exception to an HRESULT.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_AddOrUpdateCookie(ComInterfaceDispatch* __this_native, void* __cookie_native)
    {
        // The cookie arrives as a raw interface pointer. It is turned into a managed wrapper
        // before dispatch, so a failed conversion is reported through the catch below.
        global::WebView2.ICoreWebView2Cookie __cookie = default;

        var __retVal = 0;
        try
        {
            // UniqueComInterfaceMarshaller creates a new wrapper for each call and does not reuse
            // a cached one, so the implementation receives its own wrapper object.
            __cookie = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2Cookie>.ConvertToManaged(__cookie_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CookieManager>(__this_native).AddOrUpdateCookie(__cookie);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    /// <summary>
    /// Deletes the cookie passed in as a COM pointer. Conversion and error handling are the same as
    /// in AddOrUpdateCookie.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_DeleteCookie(ComInterfaceDispatch* __this_native, void* __cookie_native)
    {
        global::WebView2.ICoreWebView2Cookie __cookie = default;

        var __retVal = 0;
        try
        {
            // A conversion failure here never reaches DeleteCookie. It surfaces as the HRESULT
            // produced in the catch.
            __cookie = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2Cookie>.ConvertToManaged(__cookie_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CookieManager>(__this_native).DeleteCookie(__cookie);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    /// <summary>
    /// The PWSTR arguments are passed through unconverted, so the implementation must read them
    /// during this call. The native side owns the string memory.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_DeleteCookies(ComInterfaceDispatch* __this_native, PWSTR name, PWSTR uri)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CookieManager>(__this_native).DeleteCookies(name, uri);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    /// <summary>
    /// Name, domain and path are all borrowed native strings. None of them are copied or freed
    /// here.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_DeleteCookiesWithDomainAndPath(ComInterfaceDispatch* __this_native, PWSTR name, PWSTR domain, PWSTR path)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CookieManager>(__this_native).DeleteCookiesWithDomainAndPath(name, domain, path);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    /// <summary>
    /// This method takes no arguments, so the only failure paths are the managed implementation
    /// itself and the lookup of the instance.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_DeleteAllCookies(ComInterfaceDispatch* __this_native)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CookieManager>(__this_native).DeleteAllCookies();
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    /// <summary>
    /// FixedAddressValueType pins this static struct at a stable address. That matters because
    /// native code holds pointers into it for as long as any wrapper is alive, and a moving GC
    /// would invalidate them.
    /// </summary>
    [FixedAddressValueType]
    public static readonly CookieManagerVtable Vtable;
}

/// <summary>
/// Supplies ComWrappers with the IID and the vtable to expose when a managed composition-controller
/// completion handler is handed to native code.
/// </summary>
internal class CompositionControllerHandlerMarshaller : IIUnknownInterfaceType
{
    /// <summary>
    /// The 16 bytes are the IID in Guid byte order, so the first three groups are little-endian.
    /// They must match the GUID in the comment on the Abi interface below.
    /// </summary>
    public static global::System.Guid Iid { get; } = new([75, 184, 250, 2, 40, 20, 183, 79, 173, 69, 27, 46, 100, 115, 97, 132]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            // Unsafe.AsPointer is only valid here because the Vtable field is pinned by
            // FixedAddressValueType.
            return (void**)Unsafe.AsPointer(in ICompositionControllerHandlerAbi.Vtable);
        }
    }
}

/// <summary>
/// Receives the result of the CreateCoreWebView2CompositionController method.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface ICompositionControllerHandlerAbi/*02fab84b-1428-4fb7-ad45-1b2e64736184*/ : global::WebView2.ICoreWebView2CreateCoreWebView2CompositionControllerCompletedHandler
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_Invoke(ComInterfaceDispatch* __this_native, int __errorCode_native, void* __result_native)
    {
        // Declared outside the try with defaults so the catch path needs no extra assignments.
        var __errorCode = default(HRESULT);
        global::WebView2.ICoreWebView2CompositionController __result = default;

        var __retVal = 0;
        try
        {
            // The result is converted before the error code. On a failed creation the native
            // pointer may be null, and the managed Invoke then receives a null result together
            // with the failing HRESULT.
            __result = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2CompositionController>.ConvertToManaged(__result_native);
            // BitCast reinterprets the 32 bits without checking or changing them. For example, a
            // failing code such as 0x80004005 keeps its sign bit and stays negative.
            __errorCode = Unsafe.BitCast<int, HRESULT>(__errorCode_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CreateCoreWebView2CompositionControllerCompletedHandler>(__this_native).Invoke(__errorCode, __result);
        }
        catch (Exception e)
        {
            // An exception thrown by the completion handler is reported to the caller as an
            // HRESULT, not rethrown.
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [FixedAddressValueType]
    public static readonly CompositionControllerHandlerVtable Vtable;
}

/// <summary>
/// Marshalling metadata for the controller completion handler. Its IID bytes correspond to the GUID
/// noted on ICreateControllerHandlerAbi.
/// </summary>
internal class ControllerHandlerMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([243, 25, 72, 108, 183, 201, 96, 66, 129, 39, 201, 245, 189, 231, 246, 140]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            // The returned pointer stays valid only because ICreateControllerHandlerAbi.Vtable has
            // a fixed address.
            return (void**)Unsafe.AsPointer(in ICreateControllerHandlerAbi.Vtable);
        }
    }
}

/// <summary>
/// Receives the result of the CreateCoreWebView2Controller method.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface ICreateControllerHandlerAbi/*6c4819f3-c9b7-4260-8127-c9f5bde7f68c*/ : global::WebView2.ICoreWebView2CreateCoreWebView2ControllerCompletedHandler
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_Invoke(ComInterfaceDispatch* __this_native, int __errorCode_native, void* __result_native)
    {
        var __errorCode = default(HRESULT);
        global::WebView2.ICoreWebView2Controller __result = default;

        var __retVal = 0;
        try
        {
            // The order matches the other completion handlers: the result is converted first, then
            // the error code is reinterpreted.
            __result = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2Controller>.ConvertToManaged(__result_native);
            // This is a bit-for-bit reinterpretation from int to HRESULT. No validation or mapping
            // happens.
            __errorCode = Unsafe.BitCast<int, HRESULT>(__errorCode_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CreateCoreWebView2ControllerCompletedHandler>(__this_native).Invoke(__errorCode, __result);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [FixedAddressValueType]
    public static readonly CreateControllerHandlerVtable Vtable;
}

/// <summary>
/// Marshalling metadata for the environment completion handler. Its IID bytes correspond to the
/// GUID noted on ICreateEnvironmentHandlerAbi.
/// </summary>
internal class EnvironmentHandlerMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([137, 51, 138, 78, 216, 201, 210, 75, 182, 181, 18, 79, 238, 108, 193, 77]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            return (void**)Unsafe.AsPointer(in ICreateEnvironmentHandlerAbi.Vtable);
        }
    }
}

/// <summary>
/// Receives the result of the <see href="https://docs.microsoft.com/microsoft-edge/webview2/reference/win32/webview2-idl#createcorewebview2environment">CreateCoreWebView2Environment</see> method.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface ICreateEnvironmentHandlerAbi/*4e8a3389-c9d8-4bd2-b6b5-124fee6cc14d*/ : global::WebView2.ICoreWebView2CreateCoreWebView2EnvironmentCompletedHandler
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_Invoke(ComInterfaceDispatch* __this_native, int __errorCode_native, void* __result_native)
    {
        var __errorCode = default(HRESULT);
        global::WebView2.ICoreWebView2Environment __result = null;

        var __retVal = 0;
        try
        {
            // When environment creation fails, the native result may be null. The handler is still
            // invoked so it can inspect the error code.
            __result = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2Environment>.ConvertToManaged(__result_native);
            // Reinterpreted rather than converted, so negative failure codes keep their exact
            // value.
            __errorCode = Unsafe.BitCast<int, HRESULT>(__errorCode_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CreateCoreWebView2EnvironmentCompletedHandler>(__this_native).Invoke(__errorCode, __result);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [FixedAddressValueType]
    public static readonly CreateEnvironmentHandlerVtable Vtable;
}

/// <summary>
/// Marshalling metadata for the cursor-changed event handler. Its IID bytes correspond to the GUID
/// noted on ICursorChangedHandlerAbi.
/// </summary>
internal class CursorChangedHandlerMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([204, 60, 164, 157, 225, 38, 173, 77, 181, 108, 216, 150, 28, 148, 197, 113]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            return (void**)Unsafe.AsPointer(in ICursorChangedHandlerAbi.Vtable);
        }
    }
}

/// <summary>
/// Event handler for a cursor change event. Use the Cursor property to get the new cursor. To change the cursor, you can take the cursor handle in Cursor and set it by using the root parent HWND via SetClassLongPtr.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface ICursorChangedHandlerAbi/*9da43ccc-26e1-4dad-b56c-d8961c94c571*/ : global::WebView2.ICoreWebView2CursorChangedEventHandler
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        global::WebView2.ICoreWebView2CompositionController __sender = null;
        // The args are typed only as DirectN.IUnknown, so the implementation must query for any
        // richer interface it needs.
        global::DirectN.IUnknown __args = default;

        var __retVal = 0;
        try
        {
            // ComInterfaceMarshaller can return a cached wrapper for the same native object. This
            // differs from the Unique marshaller used for the sender, which always creates a new
            // wrapper.
            __args = ComInterfaceMarshaller<global::DirectN.IUnknown>.ConvertToManaged(__args_native);
            // The sender is the composition controller that raised the event, wrapped uniquely for
            // this call.
            __sender = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2CompositionController>.ConvertToManaged(__sender_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CursorChangedEventHandler>(__this_native).Invoke(__sender, __args);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [FixedAddressValueType]
    public static readonly CursorChangedHandlerVtable Vtable;
}

/// <summary>
/// Marshalling metadata for the context-menu custom-item-selected handler. Its IID bytes correspond
/// to the GUID noted on ICustomItemSelectedHandlerAbi.
/// </summary>
internal class CustomItemSelectedHandlerMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([188, 208, 225, 73, 158, 254, 129, 68, 183, 194, 50, 50, 74, 162, 25, 152]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            return (void**)Unsafe.AsPointer(in ICustomItemSelectedHandlerAbi.Vtable);
        }
    }
}

/// <summary>
/// Event handler for custom item selected event.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface ICustomItemSelectedHandlerAbi/*49e1d0bc-fe9e-4481-b7c2-32324aa21998*/ : global::WebView2.ICoreWebView2CustomItemSelectedEventHandler
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        // The sender is the menu item that was selected, not the WebView.
        global::WebView2.ICoreWebView2ContextMenuItem __sender = null;
        global::DirectN.IUnknown __args = default;

        var __retVal = 0;
        try
        {
            // As with the cursor event, the args are a plain IUnknown obtained through the caching
            // marshaller.
            __args = ComInterfaceMarshaller<global::DirectN.IUnknown>.ConvertToManaged(__args_native);
            __sender = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2ContextMenuItem>.ConvertToManaged(__sender_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CustomItemSelectedEventHandler>(__this_native).Invoke(__sender, __args);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [FixedAddressValueType]
    public static readonly CustomItemSelectedHandlerVtable Vtable;
}

/// <summary>
/// Marshalling metadata for custom scheme registration. Its IID bytes correspond to the GUID noted
/// on ICustomSchemeRegistrationAbi.
/// </summary>
internal class CustomSchemeRegistrationMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([44, 201, 10, 214, 166, 55, 38, 75, 163, 158, 149, 207, 229, 144, 71, 187]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            return (void**)Unsafe.AsPointer(in ICustomSchemeRegistrationAbi.Vtable);
        }
    }
}

/// <summary>
/// Sets a custom scheme and its information with the privileges specified using CoreWebView2CustomSchemeRegistration APIs.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface ICustomSchemeRegistrationAbi/*d60ac92c-37a6-4b26-a39e-95cfe59047bb*/ : global::WebView2.ICoreWebView2CustomSchemeRegistration
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_put_TreatAsSecure(ComInterfaceDispatch* __this_native, BOOL value)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CustomSchemeRegistration>(__this_native).put_TreatAsSecure(value);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_SetAllowedOrigins(ComInterfaceDispatch* __this_native, uint allowedOriginsCount, nint allowedOrigins)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CustomSchemeRegistration>(__this_native).SetAllowedOrigins(allowedOriginsCount, allowedOrigins);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_put_HasAuthorityComponent(ComInterfaceDispatch* __this_native, BOOL hasAuthorityComponent)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2CustomSchemeRegistration>(__this_native).put_HasAuthorityComponent(hasAuthorityComponent);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [FixedAddressValueType]
    public static readonly CustomSchemeRegistrationVtable Vtable;
}

/// <summary>
/// Marshalling metadata for the dedicated worker interface. Its IID bytes correspond to the GUID
/// noted on IDedicatedWorkerAbi.
/// </summary>
internal class DedicatedWorkerMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([118, 56, 131, 102, 186, 237, 96, 90, 133, 8, 125, 166, 69, 4, 169, 210]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            return (void**)Unsafe.AsPointer(in IDedicatedWorkerAbi.Vtable);
        }
    }
}

/// <summary>
/// ICoreWebView2DedicatedWorker which represents an existing DedicatedWorker.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface IDedicatedWorkerAbi/*66833876-edba-5a60-8508-7da64504a9d2*/ : global::WebView2.ICoreWebView2DedicatedWorker
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_remove_DedicatedWorkerCreated(ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2DedicatedWorker>(__this_native).remove_DedicatedWorkerCreated(token);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_remove_Destroying(ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2DedicatedWorker>(__this_native).remove_Destroying(token);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_remove_WebMessageReceived(ComInterfaceDispatch* __this_native, global::WebView2.EventRegistrationToken token)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2DedicatedWorker>(__this_native).remove_WebMessageReceived(token);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_PostWebMessageAsJson(ComInterfaceDispatch* __this_native, PWSTR webMessageAsJson)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2DedicatedWorker>(__this_native).PostWebMessageAsJson(webMessageAsJson);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_PostWebMessageAsString(ComInterfaceDispatch* __this_native, PWSTR webMessageAsString)
    {
        var __retVal = 0;
        try
        {
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2DedicatedWorker>(__this_native).PostWebMessageAsString(webMessageAsString);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [FixedAddressValueType]
    public static readonly DedicatedWorkerVtable Vtable;
}

/// <summary>
/// This marshaller points at IDedicatedWorkerEventHandlerAbi.Vtable, so that vtable must have a
/// fixed address as well.
/// </summary>
internal class DedicatedWorkerEventHandlerMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([175, 82, 12, 145, 41, 129, 109, 81, 171, 154, 181, 36, 227, 119, 216, 172]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            return (void**)Unsafe.AsPointer(in IDedicatedWorkerEventHandlerAbi.Vtable);
        }
    }
}

/// <summary>
/// Marshalling metadata for the WebView-level worker-created handler. Its IID bytes correspond to
/// the GUID noted on IDedicatedWorkerCreatedHandlerAbi.
/// </summary>
internal class DedicatedWorkerCreatedHandlerMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([44, 70, 167, 203, 193, 82, 6, 87, 139, 188, 233, 252, 54, 71, 109, 228]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            return (void**)Unsafe.AsPointer(in IDedicatedWorkerCreatedHandlerAbi.Vtable);
        }
    }
}

/// <summary>
/// WebView dedicated worker created event handler.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface IDedicatedWorkerCreatedHandlerAbi/*cba7462c-52c1-5706-8bbc-e9fc36476de4*/ : global::WebView2.ICoreWebView2DedicatedWorkerCreatedEventHandler
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        global::WebView2.ICoreWebView2 __sender = null;
        // Both the sender and the args are wrapped with the Unique marshaller, so every event gets
        // fresh wrapper objects.
        global::WebView2.ICoreWebView2DedicatedWorkerCreatedEventArgs __args = null;

        var __retVal = 0;
        try
        {
            // The args are converted before the sender. If either conversion fails, the handler is
            // not called and the failure becomes an HRESULT.
            __args = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2DedicatedWorkerCreatedEventArgs>.ConvertToManaged(__args_native);
            __sender = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2>.ConvertToManaged(__sender_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2DedicatedWorkerCreatedEventHandler>(__this_native).Invoke(__sender, __args);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [FixedAddressValueType]
    public static readonly DedicatedWorkerCreatedHandlerVtable Vtable;
}

/// <summary>
/// This is distinct from DedicatedWorkerCreatedHandlerMarshaller. Here the sender is a dedicated
/// worker, because workers created by another worker raise the event on their parent.
/// </summary>
internal class DedicatedWorkerCreatedSenderHandlerMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([53, 27, 91, 168, 215, 246, 230, 90, 159, 215, 87, 144, 93, 239, 247, 159]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            return (void**)Unsafe.AsPointer(in IDedicatedWorkerCreatedSenderHandlerAbi.Vtable);
        }
    }
}

/// <summary>
/// WebView dedicated worker created event handler.
/// </summary>
[DynamicInterfaceCastableImplementation]  // omit all the methods from the interface available to C# and let our managed implementation handle it
internal unsafe interface IDedicatedWorkerCreatedSenderHandlerAbi/*a85b1b35-f6d7-5ae6-9fd7-57905deff79f*/ : global::WebView2.ICoreWebView2DedicatedWorkerDedicatedWorkerCreatedEventHandler
{
    // the CallConvMemberFunction is needed for platform neutral functions. In practice Windows is always stdcall but the CLR doesn't know this.
    [UnmanagedCallersOnly(CallConvs = [typeof(CallConvMemberFunction)])]
    internal static int ABI_Invoke(ComInterfaceDispatch* __this_native, void* __sender_native, void* __args_native)
    {
        // The sender is typed as the parent dedicated worker, not as ICoreWebView2.
        global::WebView2.ICoreWebView2DedicatedWorker __sender = null;
        global::WebView2.ICoreWebView2DedicatedWorkerCreatedEventArgs __args = null;

        var __retVal = 0;
        try
        {
            __args = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2DedicatedWorkerCreatedEventArgs>.ConvertToManaged(__args_native);
            __sender = UniqueComInterfaceMarshaller<global::WebView2.ICoreWebView2DedicatedWorker>.ConvertToManaged(__sender_native);
            // unwrap the HRESULT back to an int to be returned to the operating system.
            __retVal = (int)ComInterfaceDispatch.GetInstance<global::WebView2.ICoreWebView2DedicatedWorkerDedicatedWorkerCreatedEventHandler>(__this_native).Invoke(__sender, __args);
        }
        catch (Exception e)
        {
            __retVal = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(e);
        }

        return __retVal;
    }

    [FixedAddressValueType]
    public static readonly DedicatedWorkerCreatedSenderHandlerVtable Vtable;
}

/// <summary>
/// The vtable for this IID comes from IDedicatedWorkerDestroyingHandlerShim, so the two must stay
/// in step.
/// </summary>
internal class OtherHandlerMarshaller : IIUnknownInterfaceType
{
    public static global::System.Guid Iid { get; } = new([95, 61, 71, 114, 162, 203, 202, 87, 164, 46, 3, 97, 10, 52, 159, 239]);
    public static unsafe void** ManagedVirtualMethodTable
    {
        get
        {
            return (void**)Unsafe.AsPointer(in IDedicatedWorkerDestroyingHandlerShim.Vtable);
        }
    }
}
