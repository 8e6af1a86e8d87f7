/*
 * Declares the callback that ICoreWebView2Frame's add_Destroyed registers. Invoke gets the
 * destroyed frame and answers with an HRESULT.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameDestroyedEventHandler_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameDestroyedEventHandler"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), DynamicInterfaceCastableImplementation]
[Guid("59dd7b4c-9baa-11eb-a8b3-0242ac130003")]
internal unsafe partial interface ICoreWebView2FrameDestroyedEventHandler
{
   /// <summary>
   /// args is a plain IUnknown with default marshalling, not a typed event args interface, so it
   /// offers nothing to read beyond IUnknown.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT Invoke(
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2Frame>))] ICoreWebView2Frame sender,
         IUnknown args);
}
