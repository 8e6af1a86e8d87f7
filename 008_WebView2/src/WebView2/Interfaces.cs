/*
 * Declares COM interfaces for the WebView2 environment that are marshalled by the source
 * generator: two environment versions, each extending the previous one, and an options interface
 * made only of setters. Every method is marked PreserveSig, so a failure comes back as an HRESULT
 * for the caller to check rather than being thrown as an exception. The order of methods inside
 * each interface fixes its vtable slots, so it must stay as declared.
 */
using DirectN;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using static DirectN.Extensions.Utils.NativeHelpers;
using static WebView2.DelegateBasedCallbackHelpers;

// This file contains only the interface definitions, without supporting classes.

namespace WebView2
{
    [GeneratedComInterface, Guid("319E423D-E0D7-4B8D-9254-AE9475DE9B17")]
    partial interface ICoreWebView2Environment5 : ICoreWebView2Environment4
    {
        /// <summary>
        /// The token filled in here is the value to pass to remove_BrowserProcessExited to
        /// unregister this same handler.
        /// </summary>
        [PreserveSig]
        unsafe HRESULT add_BrowserProcessExited(ICoreWebView2BrowserProcessExitedEventHandler eventHandler, ref EventRegistrationToken token);
        [PreserveSig]
        unsafe HRESULT remove_BrowserProcessExited(EventRegistrationToken token);
    }

    [GeneratedComInterface, Guid("CE423044-D46E-4B4F-9CBB-24E313D68EC8")]
    partial interface ICoreWebView2Environment4 : ICoreWebView2Environment3
    {
        [PreserveSig]
        unsafe HRESULT GetAutomationProviderForWindow(HWND hwnd, out IUnknown value);
    }

    [GeneratedComInterface, Guid("2FDE08A8-1E9A-4766-8C05-95A9CEB9D1C5")]
    partial interface ICoreWebView2EnvironmentOptions
    {
        [PreserveSig]
        unsafe HRESULT put_AdditionalBrowserArguments(PWSTR value);
        [PreserveSig]
        unsafe HRESULT put_Language(PWSTR value);
        [PreserveSig]
        unsafe HRESULT put_TargetCompatibleBrowserVersion(PWSTR value);
        [PreserveSig]
        unsafe HRESULT put_AllowSingleSignOnUsingOSPrimaryAccount(BOOL allow);
    }
}
