/*
 * Declares the native callback a frame uses to report a new child frame. Invoke receives the
 * parent frame as sender and the frame-created event args, then returns an HRESULT.
 * ICoreWebView2Frame7's add_FrameCreated registers it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameChildFrameCreatedEventHandler_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameChildFrameCreatedEventHandler"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), DynamicInterfaceCastableImplementation]
[Guid("569e40e7-46b7-563d-83ae-1073155664d7")]
internal unsafe partial interface ICoreWebView2FrameChildFrameCreatedEventHandler
{
   /// <summary>
   /// UniqueComInterfaceMarshaller gives each incoming interface pointer a fresh managed wrapper on
   /// every call instead of a cached one.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT Invoke(
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2Frame>))] ICoreWebView2Frame sender,
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2FrameCreatedEventArgs>))] ICoreWebView2FrameCreatedEventArgs args);
}
