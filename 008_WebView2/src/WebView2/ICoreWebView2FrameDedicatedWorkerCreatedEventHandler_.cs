/*
 * Declares the callback that ICoreWebView2Frame8's add_DedicatedWorkerCreated takes. Invoke
 * receives the frame and the dedicated-worker-created args. The generated code calls Invoke
 * through the native vtable, where it sits in slot 3, right after IUnknown's three methods.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameDedicatedWorkerCreatedEventHandler_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameDedicatedWorkerCreatedEventHandler"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), DynamicInterfaceCastableImplementation]
[Guid("3e28d307-9d58-5306-8097-a79301de4f05")]
internal unsafe partial interface ICoreWebView2FrameDedicatedWorkerCreatedEventHandler
{
   /// <summary>
   /// The returned HRESULT goes back to the native caller through HRESULTMarshaller.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT Invoke(
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2Frame>))] ICoreWebView2Frame sender,
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2DedicatedWorkerCreatedEventArgs>))] ICoreWebView2DedicatedWorkerCreatedEventArgs args);
}
