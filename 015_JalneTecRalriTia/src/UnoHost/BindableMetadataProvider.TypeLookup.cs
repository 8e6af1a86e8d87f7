using Uno.UI.DataBinding;
using System;
using Uno.UI.Xaml;

namespace JalneTec.RalriTia.UnoHost
{
	public partial class BindableMetadataProvider : IBindableMetadataProvider
	{

#pragma warning disable 0414, 0649

		// Fields
		private readonly IBindableType[] _bindableTypes = new IBindableType[887];


#pragma warning restore 0414, 0649

		// Methods
		public IBindableType GetBindableTypeByType(Type type) => GetBindableTypeByFullName(type.FullName);
	}
}
