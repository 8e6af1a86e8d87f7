/*
 * Declares the callback that ICoreWebView2Frame2's add_DOMContentLoaded registers.
 * DynamicInterfaceCastableImplementation lets a wrapped native object be cast to this interface at
 * run time, found by querying for the Guid.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameDOMContentLoadedEventHandler_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameDOMContentLoadedEventHandler"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), DynamicInterfaceCastableImplementation]
[Guid("38d9520d-340f-4d1e-a775-43fce9753683")]
internal unsafe partial interface ICoreWebView2FrameDOMContentLoadedEventHandler
{
   /// <summary>
   /// The sender is typed as the base ICoreWebView2Frame, so using members from Frame2 through
   /// Frame8 requires casting it to those interfaces.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT Invoke(
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2Frame>))] ICoreWebView2Frame sender,
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2DOMContentLoadedEventArgs>))] ICoreWebView2DOMContentLoadedEventArgs args);
}
