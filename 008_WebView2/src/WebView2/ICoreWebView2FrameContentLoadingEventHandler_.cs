/*
 * Declares the callback that ICoreWebView2Frame2's add_ContentLoading registers. Invoke gets the
 * raising frame and content-loading args. The Guid is the interface ID used when the object is
 * queried, so it must match the native definition exactly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameContentLoadingEventHandler_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameContentLoadingEventHandler"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), DynamicInterfaceCastableImplementation]
[Guid("0d6156f2-d332-49a7-9e03-7d8f2feeee54")]
internal unsafe partial interface ICoreWebView2FrameContentLoadingEventHandler
{
   /// <summary>
   /// The HRESULT this returns is handed back to the native caller through HRESULTMarshaller.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT Invoke(
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2Frame>))] ICoreWebView2Frame sender,
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2ContentLoadingEventArgs>))] ICoreWebView2ContentLoadingEventArgs args);
}
