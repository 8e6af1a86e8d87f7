/*
 * Declares the callback that ICoreWebView2Frame's add_NameChanged registers. Invoke gets the frame
 * whose name changed, and the name itself is available from that sender's get_Name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameNameChangedEventHandler_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameNameChangedEventHandler"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper), DynamicInterfaceCastableImplementation]
[Guid("435c7dc8-9baa-11eb-a8b3-0242ac130003")]
internal unsafe partial interface ICoreWebView2FrameNameChangedEventHandler
{
   /// <summary>
   /// As with the Destroyed handler, args is a bare IUnknown carrying no typed event data.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   HRESULT Invoke(
         [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2Frame>))] ICoreWebView2Frame sender, 
         IUnknown args);
}
