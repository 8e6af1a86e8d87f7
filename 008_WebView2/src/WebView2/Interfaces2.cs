/*
 * Continues the versioned chain of environment COM interfaces, where each version adds its methods
 * on top of the one it extends. The newest version therefore exposes every earlier member as well.
 * As in the other declarations, results come back as HRESULT values, and the order of declaration
 * fixes the vtable slots.
 */
using DirectN;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using static DirectN.Extensions.Utils.ClrFixHelpers;
using static DirectN.Extensions.Utils.NativeHelpers;
using static WebView2.DelegateBasedCallbackHelpers;

namespace WebView2
{
    [GeneratedComInterface, Guid("E59EE362-ACBD-4857-9A8E-D3644D9459A9")]
    internal partial interface ICoreWebView2Environment6 : ICoreWebView2Environment5
    {
        [PreserveSig]
        unsafe HRESULT CreatePrintSettings(out ICoreWebView2PrintSettings value);
    }

    [GeneratedComInterface, Guid("43C22296-3BBD-43A4-9C00-5C0DF6DD29A2")]
    internal partial interface ICoreWebView2Environment7 : ICoreWebView2Environment6
    {
        [PreserveSig]
        unsafe HRESULT get_UserDataFolder(out PWSTR value);
    }

    [GeneratedComInterface, Guid("D6EB91DD-C3D2-45E5-BD29-6DC2BC4DE9CF")]
    internal partial interface ICoreWebView2Environment8 : ICoreWebView2Environment7
    {
        /// <summary>
        /// Pairs with remove_ProcessInfosChanged through the token that this call fills in.
        /// </summary>
        [PreserveSig]
        unsafe HRESULT add_ProcessInfosChanged(ICoreWebView2ProcessInfosChangedEventHandler eventHandler, ref EventRegistrationToken token);
        [PreserveSig]
        unsafe HRESULT remove_ProcessInfosChanged(EventRegistrationToken token);
        [PreserveSig]
        unsafe HRESULT GetProcessInfos(out ICoreWebView2ProcessInfoCollection value);
    }
}
