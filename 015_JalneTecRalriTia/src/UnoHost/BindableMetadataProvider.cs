using System.ComponentModel;
using Uno.UI.DataBinding;

namespace JalneTec.RalriTia.UnoHost;

/// <summary>
/// Provides metadata information required to support compiled bindings and binding conversion.
/// This class is public solely so that it can be referenced from App.g.cs. It is not intended for any
/// other use.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public partial class BindableMetadataProvider : IBindableMetadataProvider
{
	/// <summary>
	/// Shared placeholder entry of the partial class; holds null unless assigned, so lookups
	/// returning it yield no bindable type.
	/// </summary>
	private static IBindableType? _null;
}
