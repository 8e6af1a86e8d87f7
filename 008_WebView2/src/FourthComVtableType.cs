#pragma warning disable 1591

using WebView2;
using DirectN;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Versioning;
using HANDLE = DirectN.HANDLE;
#if NET8_0_OR_GREATER
using System.Runtime.InteropServices.Marshalling;
#endif

internal class FourthComVtableType : IIUnknownInterfaceType
{
	public unsafe static void** ManagedVirtualMethodTable => (void**)System.Runtime.CompilerServices.Unsafe.AsPointer(in ICookieManagerAbi.Vtable);

	public static Guid Iid { get; } = new((ReadOnlySpan<byte>)[231, 217, 124, 23, 245, 182, 26, 69, 148, 160, 93, 122, 58, 76, 65, 65]);
}
