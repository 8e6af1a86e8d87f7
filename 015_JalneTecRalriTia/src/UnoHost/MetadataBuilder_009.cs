/*
 * Describes the InAppNotification control to the Uno data-binding layer as a BindableType. Build()
 * starts a new description, while Build(parent) lets a more derived type's builder pass in its own
 * object so these members are added to it. Each call first hands the object to
 * MetadataBuilder_006, so inherited members are registered before this control's own six
 * dependency properties. The activator that creates a new InAppNotification is attached only when
 * this builder owns the object, so a derived type's description keeps its own activator.
 */
#pragma warning disable 618 // 'TargetSite' is obsolete: https://github.com/unoplatform/uno/issues/6386

namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_009
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
		{
			// Passing null makes the two-argument overload create the BindableType itself and
			// attach the InAppNotification activator.
			return Build(null);
		}

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var that = parent ?? new global::Uno.UI.DataBinding.BindableType(136, typeof(global::CommunityToolkit.WinUI.UI.Controls.InAppNotification));
			global::JalneTec.RalriTia.UnoHost.MetadataBuilder_006.Build(that); 
			if(parent == null)
			{
				that.AddActivator(new global::Uno.UI.DataBinding.ActivatorDelegate(CreateInstance));
			}
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.InAppNotification.KeyFrameDurationProperty, typeof(global::System.TimeSpan));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.InAppNotification.ShowDismissButtonProperty, typeof(bool));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.InAppNotification.AnimationDurationProperty, typeof(global::System.TimeSpan));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.InAppNotification.VerticalOffsetProperty, typeof(double));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.InAppNotification.HorizontalOffsetProperty, typeof(double));
			that.AddProperty(global::CommunityToolkit.WinUI.UI.Controls.InAppNotification.StackModeProperty, typeof(global::CommunityToolkit.WinUI.UI.Controls.StackMode));
			return that;

			// Captures nothing and uses the parameterless constructor, so each invocation returns
			// a separate InAppNotification.
			global::System.Object CreateInstance()
			{
				return new global::CommunityToolkit.WinUI.UI.Controls.InAppNotification();
			}
		}
	}
}
