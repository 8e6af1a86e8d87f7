/*
 * Declares a frame-created callback whose sender is the whole ICoreWebView2, not a frame. That
 * differs from the child-frame handler, which otherwise has the same shape and args type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameCreatedEventHandler_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameCreatedEventHandler"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), DynamicInterfaceCastableImplementation]
[Guid("38059770-9baa-11eb-a8b3-0242ac130003")]
internal unsafe partial interface ICoreWebView2FrameCreatedEventHandler
{
   /// <summary>
   /// Both interface pointers pass through UniqueComInterfaceMarshaller, so each invocation yields
   /// new wrapper objects.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT Invoke(
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2>))] ICoreWebView2 sender,
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2FrameCreatedEventArgs>))] ICoreWebView2FrameCreatedEventArgs args);

}
