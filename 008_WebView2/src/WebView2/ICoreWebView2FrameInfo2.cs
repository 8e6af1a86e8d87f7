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
   /// This reads the frame kind directly as a return value with no HRESULT, so there is no failure
   /// code for the caller to check.
   /// </summary>
   new COREWEBVIEW2_FRAME_KIND get_Kind();
}
