/*
 * Exposes a managed ICoreWebView2 implementation to native COM callers through static entry
 * points. Each ABI_ method receives the native dispatch pointer and recovers the managed object
 * behind it with ComInterfaceDispatch.GetInstance. It then converts any COM interface pointer
 * arguments into managed wrappers, forwards the call, and returns the resulting HRESULT
 * reinterpreted as an int. Exceptions are turned into HRESULT values rather than crossing the
 * native boundary. CoreWebView2InterfaceType7 publishes the address of the static Vtable field
 * with the interface identifier, for the marshalling infrastructure that consumes
 * IIUnknownInterfaceType.
 */
using DirectN;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using WebView2;
using ComInterfaceDispatch = System.Runtime.InteropServices.ComWrappers.ComInterfaceDispatch;

/// <summary>
/// Marked for dynamic interface casting, so a runtime object can supply this type as its
/// ICoreWebView2 implementation. The static ABI_ members are not part of ICoreWebView2's managed
/// contract. Because they are UnmanagedCallersOnly, they can only be reached through function
/// pointers, never by a direct managed call.
/// </summary>
[DynamicInterfaceCastableImplementation]
interface ICoreWebView2Implementation13 : ICoreWebView2
{
    /// <summary>
    /// Native code calls this with the member-function calling convention, passing the interface
    /// pointer as the implicit first argument. The uri arrives as a raw PWSTR and is not copied
    /// into a managed string here. By COM in-parameter rules, the caller owns that memory and it is
    /// only guaranteed valid for the duration of the call.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_Navigate(ComInterfaceDispatch* __this_native, PWSTR uri)
    {
        // Starts at 0, the int form of a success HRESULT. The try path overwrites it with the
        // callee's HRESULT, and the catch path overwrites it with the converted exception code.
        var __managed_result = 0;
        // Both the lookup and the call sit inside the try, so a failure in either becomes an
        // HRESULT instead of an exception unwinding into native code.
        try
        {
            // GetInstance maps the dispatch pointer that native code used as its this pointer back
            // to the managed object registered for it. That object is typed as ICoreWebView2, so
            // the call goes to whatever implementation the object provides.
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            // BitCast reinterprets the four bytes of the HRESULT struct as an int, with no range
            // check or conversion. Failure codes with the high bit set therefore arrive as
            // negative ints; for example, 0x80004005 becomes -2147467259.
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.Navigate(uri));
        }
        catch (Exception __exception)
        {
            // An exception escaping an UnmanagedCallersOnly method would be fatal, so every
            // exception is caught here. The marshaller returns the exception's HResult. For
            // example, an exception carrying 0x80070057 makes the native caller receive
            // -2147024809.
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        // The int is the only result the native caller sees; no out parameters are written on
        // either path.
        return __managed_result;
    }

    /// <summary>
    /// Same lookup, call and translate sequence as ABI_Navigate. The htmlContent pointer gets no
    /// null or length check here: whatever it points at goes straight to NavigateToString.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_NavigateToString(ComInterfaceDispatch* __this_native, PWSTR htmlContent)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.NavigateToString(htmlContent));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// The registration token is passed by value, unchanged. Whether an unknown or already removed
    /// token counts as success depends entirely on the HRESULT the implementation returns, which is
    /// forwarded as is.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_NavigationStarting(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_NavigationStarting(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Identical in shape to ABI_remove_NavigationStarting; only the event whose handler is removed
    /// differs.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_ContentLoading(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_ContentLoading(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_SourceChanged(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_SourceChanged(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// The native code receives no indication of which event failed, only the HRESULT; a thrown
    /// exception and a returned failure code look the same to it.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_HistoryChanged(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_HistoryChanged(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_NavigationCompleted(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_NavigationCompleted(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Frame-level counterpart of the navigation removal wrappers, with the same by-value token and
    /// the same error translation.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_FrameNavigationStarting(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_FrameNavigationStarting(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_FrameNavigationCompleted(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_FrameNavigationCompleted(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// The catch converts any exception thrown by remove_ScriptDialogOpening itself into an
    /// HRESULT, not only failures in the lookup.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_ScriptDialogOpening(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_ScriptDialogOpening(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_PermissionRequested(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_PermissionRequested(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_ProcessFailed(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_ProcessFailed(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// The completion handler is converted before the target object is looked up.
    /// UniqueComInterfaceMarshaller produces a fresh managed wrapper for the native pointer rather
    /// than a cached, shared one, so the implementation gets a wrapper no other managed code holds
    /// for that pointer.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_AddScriptToExecuteOnDocumentCreated(ComInterfaceDispatch* __this_native, PWSTR javaScript, void* __handler_native)
    {
        ICoreWebView2AddScriptToExecuteOnDocumentCreatedCompletedHandler? __handler = default;
        var __managed_result = 0;
        try
        {
            // If this conversion throws, GetInstance and AddScriptToExecuteOnDocumentCreated are
            // never reached, and the catch turns the exception into the returned HRESULT.
            __handler = UniqueComInterfaceMarshaller<ICoreWebView2AddScriptToExecuteOnDocumentCreatedCompletedHandler>.ConvertToManaged(__handler_native);
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            // The script text and the wrapped handler are forwarded together. Whatever the
            // implementation later does with the handler happens independently of the HRESULT
            // returned here.
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.AddScriptToExecuteOnDocumentCreated(javaScript, __handler));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Takes the identifier string as a raw PWSTR and forwards it. Matching it against earlier
    /// added scripts happens only in the implementation.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_RemoveScriptToExecuteOnDocumentCreated(ComInterfaceDispatch* __this_native, PWSTR id)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.RemoveScriptToExecuteOnDocumentCreated(id));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Follows the same order as ABI_AddScriptToExecuteOnDocumentCreated: first unique handler
    /// wrapper, then target lookup, then the call with the script text.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_ExecuteScript(ComInterfaceDispatch* __this_native, PWSTR javaScript, void* __handler_native)
    {
        ICoreWebView2ExecuteScriptCompletedHandler? __handler = default;
        var __managed_result = 0;
        try
        {
            __handler = UniqueComInterfaceMarshaller<ICoreWebView2ExecuteScriptCompletedHandler>.ConvertToManaged(__handler_native);
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.ExecuteScript(javaScript, __handler));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Takes two interface pointers and converts them with different marshallers. The stream uses
    /// ComInterfaceMarshaller, which may hand back a cached wrapper shared with other managed users
    /// of the same native object. The handler uses the unique marshaller. The imageFormat enum is
    /// forwarded without a range check.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_CapturePreview(ComInterfaceDispatch* __this_native, COREWEBVIEW2_CAPTURE_PREVIEW_IMAGE_FORMAT imageFormat, void* __imageStream_native, void* __handler_native)
    {
        DirectN.IStream? __imageStream = default;
        ICoreWebView2CapturePreviewCompletedHandler? __handler = default;
        var __managed_result = 0;
        try
        {
            // Conversion order is handler, then stream, then target. If the stream conversion
            // throws, the handler wrapper already exists but CapturePreview is not called.
            __handler = UniqueComInterfaceMarshaller<ICoreWebView2CapturePreviewCompletedHandler>.ConvertToManaged(__handler_native);
            __imageStream = ComInterfaceMarshaller<DirectN.IStream>.ConvertToManaged(__imageStream_native);
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.CapturePreview(imageFormat, __imageStream, __handler));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Has no arguments beyond the dispatch pointer, so the pattern reduces to lookup, call and
    /// HRESULT translation.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_Reload(ComInterfaceDispatch* __this_native)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.Reload());
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// The JSON text is neither parsed nor validated here; any malformed content reaches
    /// PostWebMessageAsJson unchanged.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_PostWebMessageAsJson(ComInterfaceDispatch* __this_native, PWSTR webMessageAsJson)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.PostWebMessageAsJson(webMessageAsJson));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// String counterpart of ABI_PostWebMessageAsJson, with the same pass-through of the raw PWSTR.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_PostWebMessageAsString(ComInterfaceDispatch* __this_native, PWSTR webMessageAsString)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.PostWebMessageAsString(webMessageAsString));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Removal wrapper for the message event, with the same pattern as the other token-based
    /// removals.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_WebMessageReceived(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_WebMessageReceived(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Two strings and one handler arrive from native code. Only the handler needs conversion,
    /// through the unique marshaller. Both strings stay raw PWSTR values owned by the caller.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_CallDevToolsProtocolMethod(ComInterfaceDispatch* __this_native, PWSTR methodName, PWSTR parametersAsJson, void* __handler_native)
    {
        ICoreWebView2CallDevToolsProtocolMethodCompletedHandler? __handler = default;
        var __managed_result = 0;
        try
        {
            __handler = UniqueComInterfaceMarshaller<ICoreWebView2CallDevToolsProtocolMethodCompletedHandler>.ConvertToManaged(__handler_native);
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.CallDevToolsProtocolMethod(methodName, parametersAsJson, __handler));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Parameterless navigation command. Whether going back is possible is reported solely through
    /// the returned HRESULT.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_GoBack(ComInterfaceDispatch* __this_native)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.GoBack());
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Same shape as ABI_GoBack, forwarding to GoForward.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_GoForward(ComInterfaceDispatch* __this_native)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.GoForward());
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Parameterless, like Reload; any exception from Stop becomes the returned code.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_Stop(ComInterfaceDispatch* __this_native)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.Stop());
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// The token is passed through untouched, as in the other remove_ wrappers.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_NewWindowRequested(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_NewWindowRequested(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_DocumentTitleChanged(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_DocumentTitleChanged(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// The name string is passed through unchanged; lookup of the host object by name is done by
    /// the implementation.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_RemoveHostObjectFromScript(ComInterfaceDispatch* __this_native, PWSTR name)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.RemoveHostObjectFromScript(name));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Takes only the dispatch pointer; the result is the HRESULT of OpenDevToolsWindow or of a
    /// caught exception.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_OpenDevToolsWindow(ComInterfaceDispatch* __this_native)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.OpenDevToolsWindow());
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Removal wrapper with the same error translation as every other ABI_ method in this
    /// interface.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_ContainsFullScreenElementChanged(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_ContainsFullScreenElementChanged(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_WebResourceRequested(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_WebResourceRequested(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// The resourceContext enum is passed by value with no range check. A C# enum can hold any
    /// value of its underlying type, so whatever number native code sends reaches the
    /// implementation.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_AddWebResourceRequestedFilter(ComInterfaceDispatch* __this_native, PWSTR uri, COREWEBVIEW2_WEB_RESOURCE_CONTEXT resourceContext)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.AddWebResourceRequestedFilter(uri, resourceContext));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Mirrors ABI_AddWebResourceRequestedFilter. The uri and context pair are forwarded as
    /// received, so matching them to an earlier filter is up to the implementation.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_RemoveWebResourceRequestedFilter(ComInterfaceDispatch* __this_native, PWSTR uri, COREWEBVIEW2_WEB_RESOURCE_CONTEXT resourceContext)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.RemoveWebResourceRequestedFilter(uri, resourceContext));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// Last of the token-based removals; the shape and the error handling are the same as in the
    /// others.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new Type[] { typeof(CallConvMemberFunction) })]
    internal static unsafe int ABI_remove_WindowCloseRequested(ComInterfaceDispatch* __this_native, EventRegistrationToken token)
    {
        var __managed_result = 0;
        try
        {
            ICoreWebView2 @this = ComInterfaceDispatch.GetInstance<ICoreWebView2>(__this_native);
            __managed_result = Unsafe.BitCast<HRESULT, int>(@this.remove_WindowCloseRequested(token));
        }
        catch (Exception __exception)
        {
            __managed_result = ExceptionAsHResultMarshaller<int>.ConvertToUnmanaged(__exception);
        }
        return __managed_result;
    }

    /// <summary>
    /// FixedAddressValueType keeps this static struct at an address that the garbage collector does
    /// not move. That is required because ManagedVirtualMethodTable hands its raw address to native
    /// code.
    /// </summary>
    [FixedAddressValueType]
    public static readonly VtableLayout Vtable;
}

/// <summary>
/// Supplies the static members that IIUnknownInterfaceType requires: the interface identifier and a
/// pointer to the managed vtable for this interface.
/// </summary>
unsafe class CoreWebView2InterfaceType7 : global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType
{
    /// <summary>
    /// Unsafe.AsPointer turns a readonly reference to the Vtable field into a raw pointer. The
    /// pointer stays valid only because the field is fixed in place.
    /// </summary>
    public static void** ManagedVirtualMethodTable => (void**)Unsafe.AsPointer(in ICoreWebView2Implementation13.Vtable);

    /// <summary>
    /// Created once from 16 bytes using the Guid constructor that takes a byte span. These bytes
    /// must match the native interface's identifier exactly, or native requests for that identifier
    /// will not resolve to this vtable.
    /// </summary>
    public static global::System.Guid InterfaceId { get; } = new global::System.Guid(new global::System.ReadOnlySpan<byte>(new byte[] { 0x8a, 0xf, 0x76, 0x9f, 0x79, 0xfb, 0xbe, 0x42, 0x99, 0x90, 0x7b, 0x56, 0x90, 0xf, 0xa9, 0xc7 }));

    /// <summary>
    /// The explicit interface implementation forwards Iid to InterfaceId, so both report the same
    /// identifier.
    /// </summary>
    static global::System.Guid global::System.Runtime.InteropServices.Marshalling.IIUnknownInterfaceType.Iid => InterfaceId;
}
