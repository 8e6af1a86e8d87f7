using DirectN;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.Marshalling;
using static WebView2.DelegateBasedCallbackHelpers;

namespace WebView2
{
    [GeneratedComInterface, Guid("F06F41BF-4B5A-49D8-B9F6-FA16CD29F274")]
    internal partial interface ICoreWebView2Environment9 : ICoreWebView2Environment8
    {
    }
}
