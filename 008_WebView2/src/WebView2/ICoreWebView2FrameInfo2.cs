using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using DirectN;
using DirectN.Extensions.Com;

namespace WebView2;

/// <include file='ICoreWebView2FrameInfo_Comments.xml' path='comments/comment[@name="ICoreWebView2FrameInfo2"]/*' />
[GeneratedComInterface(Options = ComInterfaceOptions.ComObjectWrapper, StringMarshalling = StringMarshalling.Utf16), DynamicInterfaceCastableImplementation]
[Guid("56f85cfa-72c4-11ee-b962-0242ac120002")]
internal unsafe partial interface ICoreWebView2FrameInfo2 : WebView2.ICoreWebView2FrameInfo
{
   /// <summary>
   /// Each member is a vtable slot in declaration order after the base interface's, so the frame
   /// kind comes third; it is filled through ref and read after a success HRESULT.
   /// </summary>
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT get_ParentFrameInfo(
         out ICoreWebView2FrameInfo frameInfo);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT get_FrameId(
         ref uint id);
   [return: MarshalUsing(typeof(HRESULTMarshaller))]
   new HRESULT get_FrameKind(
         ref COREWEBVIEW2_FRAME_KIND kind);
}
