/*
 * A source-generated COM interface that extends ICoreWebView2_2 with suspend, resume and
 * host-to-folder mapping calls, each returning its HRESULT instead of throwing.
 */
using DirectN;
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;

namespace WebView2
{
    [GeneratedComInterface]
    [Guid("a0d6df20-3b92-416d-aa0c-437a9c727857")]
    public partial interface ICoreWebView2_3 : ICoreWebView2_2
    {
        /// <summary>
        /// Members take vtable slots after the base interface's in declaration order, so reordering
        /// breaks calls; the handler is marshalled as a unique COM interface.
        /// </summary>
        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.Error)]
        HRESULT TrySuspend(
            [MarshalUsing(typeof(UniqueComInterfaceMarshaller<ICoreWebView2TrySuspendCompletedHandler>))]
            ICoreWebView2TrySuspendCompletedHandler handler);

        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.Error)]
        HRESULT Resume();

        /// <summary>
        /// COM-style property getter: the flag is written to the ref BOOL, and the return value
        /// carries the HRESULT.
        /// </summary>
        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.Error)]
        HRESULT get_IsSuspended(ref BOOL isSuspended);

        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.Error)]
        HRESULT SetVirtualHostNameToFolderMapping(PWSTR hostName, PWSTR folderPath, COREWEBVIEW2_HOST_RESOURCE_ACCESS_KIND accessKind);

        [PreserveSig()]
        [return: MarshalAs(UnmanagedType.Error)]
        HRESULT ClearVirtualHostNameToFolderMapping(PWSTR hostName);
    }
}
