#pragma warning disable

using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using System.Runtime.Versioning;
using DirectN;

namespace WebView2;

[GeneratedComInterface]
[Guid("b1690564-6f5a-4983-8e48-31d1143fecdb")]
public partial interface ICoreWebView2_10 : ICoreWebView2_9
{
    /// <summary>
    /// Registers the handler and fills the ref token. Because of PreserveSig, a failure comes back
    /// as the returned HRESULT rather than an exception. Keep the token, because
    /// remove_BasicAuthenticationRequested needs it to unregister.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Error)]
    [PreserveSig]
    HRESULT add_BasicAuthenticationRequested([MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2BasicAuthenticationRequestedEventHandler>))] ICoreWebView2BasicAuthenticationRequestedEventHandler eventHandler, ref EventRegistrationToken token);

    /// <summary>
    /// Expects the token written by the matching add call; the result is returned as an HRESULT,
    /// not thrown.
    /// </summary>
    [return: MarshalAs(UnmanagedType.Error)]
    [PreserveSig]
    HRESULT remove_BasicAuthenticationRequested(EventRegistrationToken token);
}
