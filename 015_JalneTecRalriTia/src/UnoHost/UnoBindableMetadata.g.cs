using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Uno;
using Uno.UI.Xaml;

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_841
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static Uno.UI.DataBinding.IBindableType Build() {
			return Build(null);
		}

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026",
			Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used."
		)]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111",
			Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used."
		)]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType parent) {
			var metadata = parent ?? new Uno.UI.DataBinding.BindableType(
				sourceId: 30,
				type: typeof(global::JalneTec.RalriTia.ViewModels.StatusViewModel)
			);

			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_792.Build(metadata);

			// Properties

			metadata.AddProperty("LogoPath", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).LogoPath);
			metadata.AddProperty("AnimatedLogoPath", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).AnimatedLogoPath);
			metadata.AddProperty("AnimatedLogoVisible", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).AnimatedLogoVisible);
			metadata.AddProperty("StaticLogoVisible", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).StaticLogoVisible);
			metadata.AddProperty("ProductName", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).ProductName);
			metadata.AddProperty("DeviceName", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).DeviceName);
			metadata.AddProperty("HostName", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).HostName);
			metadata.AddProperty("HostNameVisible", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).HostNameVisible);
			metadata.AddProperty("CurrentTime", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).CurrentTime);
			metadata.AddProperty("ClockVisible", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).ClockVisible);
			metadata.AddProperty("Adapters", typeof(global::System.Collections.ObjectModel.ObservableCollection<global::JalneTec.RalriTia.Models.StatusAdapterItem>), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).Adapters);
			metadata.AddProperty("NoAdaptersVisible", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).NoAdaptersVisible);
			metadata.AddProperty("WebUiUrls", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).WebUiUrls);
			metadata.AddProperty("Version", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).Version);
			metadata.AddProperty("SystemUptime", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).SystemUptime);
			metadata.AddProperty("AppUptime", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).AppUptime);
			metadata.AddProperty("CloudStatus", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).CloudStatus);
			metadata.AddProperty("BalenaVpnStatus", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).BalenaVpnStatus);
			metadata.AddProperty("BalenaVpnVisible", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).BalenaVpnVisible);
			metadata.AddProperty("LicenseText", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).LicenseText);
			metadata.AddProperty("AccountText", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).AccountText);
			metadata.AddProperty("QrCodeImage", typeof(global::Microsoft.UI.Xaml.Media.Imaging.BitmapImage), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).QrCodeImage);
			metadata.AddProperty("AssociateVisible", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).AssociateVisible);
			metadata.AddProperty("PlayerStatus", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).PlayerStatus);
			metadata.AddProperty("NowPlaying", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).NowPlaying);
			metadata.AddProperty("NowPlayingVisible", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).NowPlayingVisible);
			metadata.AddProperty("OutputSummary", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).OutputSummary);
			metadata.AddProperty("FooterText", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).FooterText);
			metadata.AddProperty("ContentOffsetX", typeof(global::System.Double), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).ContentOffsetX);
			metadata.AddProperty("ContentOffsetY", typeof(global::System.Double), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.StatusViewModel)instance).ContentOffsetY);

			return metadata;
		}
	}
}
namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_842
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static Uno.UI.DataBinding.IBindableType Build() {
			return Build(null);
		}

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026",
			Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used."
		)]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111",
			Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used."
		)]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType parent) {
			var metadata = parent ?? new Uno.UI.DataBinding.BindableType(
				sourceId: 41,
				type: typeof(global::JalneTec.RalriTia.ViewModels.UpdateViewModel)
			);

			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_802.Build(metadata);

			// Properties

			metadata.AddProperty("SubTitle", typeof(global::System.String), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.UpdateViewModel)instance).SubTitle, static (instance, value, precedence) => ((global::JalneTec.RalriTia.ViewModels.UpdateViewModel)instance).SubTitle = (global::System.String)value);
			metadata.AddProperty("SubTitleVisibility", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.UpdateViewModel)instance).SubTitleVisibility);
			metadata.AddProperty("ListVisibility", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.UpdateViewModel)instance).ListVisibility);
			metadata.AddProperty("ListVisibilityInverse", typeof(global::Microsoft.UI.Xaml.Visibility), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.UpdateViewModel)instance).ListVisibilityInverse);
			metadata.AddProperty("ReleaseItems", typeof(global::System.Collections.Generic.IList<global::JalneTec.RalriTia.Models.ReleaseModel>), static (instance, precedence) => ((global::JalneTec.RalriTia.ViewModels.UpdateViewModel)instance).ReleaseItems);

			return metadata;
		}
	}
}
namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_843
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static Uno.UI.DataBinding.IBindableType Build() {
			return Build(null);
		}

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026",
			Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used."
		)]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111",
			Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used."
		)]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType parent) {
			var metadata = parent ?? new Uno.UI.DataBinding.BindableType(
				sourceId: 132,
				type: typeof(global::JalneTec.RalriTia.Views.AboutPage)
			);

			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_470.Build(metadata);

			if (parent == null)
			{
				metadata.AddActivator(static () => new global::JalneTec.RalriTia.Views.AboutPage());
			}

			// Properties

			metadata.AddProperty("FocusableItems", typeof(global::System.Collections.Generic.IEnumerable<global::Microsoft.UI.Xaml.DependencyObject>), static (instance, precedence) => ((global::JalneTec.RalriTia.Views.AboutPage)instance).FocusableItems);

			return metadata;
		}
	}
}
namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_844
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static Uno.UI.DataBinding.IBindableType Build() {
			return Build(null);
		}

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026",
			Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used."
		)]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111",
			Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used."
		)]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType parent) {
			var metadata = parent ?? new Uno.UI.DataBinding.BindableType(
				sourceId: 135,
				type: typeof(global::JalneTec.RalriTia.Views.AppIcon)
			);

			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_006.Build(metadata);

			if (parent == null)
			{
				metadata.AddActivator(static () => new global::JalneTec.RalriTia.Views.AppIcon());
			}

			// Properties

			metadata.AddProperty(global::JalneTec.RalriTia.Views.AppIcon.IconProperty, typeof(global::System.String));
			metadata.AddProperty(global::JalneTec.RalriTia.Views.AppIcon.SizeProperty, typeof(global::System.Double));
			metadata.AddProperty(global::JalneTec.RalriTia.Views.AppIcon.GlyphSizeProperty, typeof(global::System.Double));
			metadata.AddProperty(global::JalneTec.RalriTia.Views.AppIcon.GlyphOpacityProperty, typeof(global::System.Double));

			return metadata;
		}
	}
}
namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_845
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static Uno.UI.DataBinding.IBindableType Build() {
			return Build(null);
		}

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026",
			Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used."
		)]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111",
			Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used."
		)]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType parent) {
			var metadata = parent ?? new Uno.UI.DataBinding.BindableType(
				sourceId: 133,
				type: typeof(global::JalneTec.RalriTia.Views.AssociateAppliancePage)
			);

			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_470.Build(metadata);

			if (parent == null)
			{
				metadata.AddActivator(static () => new global::JalneTec.RalriTia.Views.AssociateAppliancePage());
			}

			// Properties

			metadata.AddProperty("ViewModel", typeof(global::JalneTec.RalriTia.ViewModels.AssociateApplianceViewModel), static (instance, precedence) => ((global::JalneTec.RalriTia.Views.AssociateAppliancePage)instance).ViewModel);
			metadata.AddProperty("FocusableItems", typeof(global::System.Collections.Generic.IEnumerable<global::Microsoft.UI.Xaml.DependencyObject>), static (instance, precedence) => ((global::JalneTec.RalriTia.Views.AssociateAppliancePage)instance).FocusableItems);

			return metadata;
		}
	}
}
namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_846
	{
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static Uno.UI.DataBinding.IBindableType Build() {
			return Build(null);
		}

		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026",
			Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used."
		)]
		[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111",
			Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used."
		)]
		internal static Uno.UI.DataBinding.IBindableType Build(Uno.UI.DataBinding.BindableType parent) {
			var metadata = parent ?? new Uno.UI.DataBinding.BindableType(
				sourceId: 150,
				type: typeof(global::JalneTec.RalriTia.Views.BusyPage)
			);

			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_081.Build(metadata);

			if (parent == null)
			{
				metadata.AddActivator(static () => new global::JalneTec.RalriTia.Views.BusyPage());
			}

			// Properties

			metadata.AddProperty("ViewModel", typeof(global::JalneTec.RalriTia.ViewModels.BusyViewModel), static (instance, precedence) => ((global::JalneTec.RalriTia.Views.BusyPage)instance).ViewModel);

			return metadata;
		}
	}
}
