namespace JalneTec.RalriTia.UnoHost
{
	internal static class MetadataBuilder_405
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(137, typeof (global::Microsoft.UI.Xaml.Controls.Expander));

			MetadataBuilder_006.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.Expander());
			}
			type.AddProperty("TemplateSettings", typeof (global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings), static (instance, precedence) => ((global::Microsoft.UI.Xaml.Controls.Expander)instance).TemplateSettings, null);
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Expander.ExpandDirectionProperty, typeof(global::Microsoft.UI.Xaml.Controls.ExpandDirection));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Expander.HeaderProperty, typeof(object));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Expander.HeaderTemplateProperty, typeof(global::Microsoft.UI.Xaml.DataTemplate));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Expander.HeaderTemplateSelectorProperty, typeof(global::Microsoft.UI.Xaml.Controls.DataTemplateSelector));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Expander.IsExpandedProperty, typeof(bool));

			return type;
		}
	}
	internal static class MetadataBuilder_406
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(4, typeof (global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings));

			MetadataBuilder_004.Build(type);
			type.AddProperty("ContentHeight", typeof(double), static (instance, precedence) => ((global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings)instance).ContentHeight, null);
			type.AddProperty("NegativeContentHeight", typeof(double), static (instance, precedence) => ((global::Microsoft.UI.Xaml.Controls.ExpanderTemplateSettings)instance).NegativeContentHeight, null);

			return type;
		}
	}
	internal static class MetadataBuilder_407
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(147, typeof (global::Microsoft.UI.Xaml.Controls.FlipView));

			MetadataBuilder_084.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.FlipView());
			}
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FlipView.UseTouchAnimationsForAllNavigationProperty, typeof(bool));

			return type;
		}
	}
	internal static class MetadataBuilder_408
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(132, typeof (global::Microsoft.UI.Xaml.Controls.FlipViewItem));

			MetadataBuilder_087.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.FlipViewItem());
			}

			return type;
		}
	}
	internal static class MetadataBuilder_409
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(132, typeof (global::Microsoft.UI.Xaml.Controls.FlyoutPresenter));

			MetadataBuilder_006.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.FlyoutPresenter());
			}
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FlyoutPresenter.IsDefaultShadowEnabledProperty, typeof(bool));

			return type;
		}
	}
	internal static class MetadataBuilder_410
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(110, typeof (global::Microsoft.UI.Xaml.Controls.FontIcon));

			MetadataBuilder_372.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.FontIcon());
			}
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIcon.FontFamilyProperty, typeof(global::Microsoft.UI.Xaml.Media.FontFamily));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIcon.FontSizeProperty, typeof(double));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIcon.FontStyleProperty, typeof(global::Windows.UI.Text.FontStyle));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIcon.FontWeightProperty, typeof(global::Windows.UI.Text.FontWeight));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIcon.GlyphProperty, typeof(string));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIcon.IsTextScaleFactorEnabledProperty, typeof(bool));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIcon.MirroredWhenRightToLeftProperty, typeof(bool));

			return type;
		}
	}
	internal static class MetadataBuilder_411
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(10, typeof (global::Microsoft.UI.Xaml.Controls.FontIconSource));

			MetadataBuilder_374.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.FontIconSource());
			}
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIconSource.MirroredWhenRightToLeftProperty, typeof(bool));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIconSource.IsTextScaleFactorEnabledProperty, typeof(bool));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIconSource.GlyphProperty, typeof(string));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIconSource.FontWeightProperty, typeof(global::Windows.UI.Text.FontWeight));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIconSource.FontStyleProperty, typeof(global::Windows.UI.Text.FontStyle));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIconSource.FontSizeProperty, typeof(double));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.FontIconSource.FontFamilyProperty, typeof(global::Microsoft.UI.Xaml.Media.FontFamily));

			return type;
		}
	}
	internal static class MetadataBuilder_412
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(140, typeof (global::Microsoft.UI.Xaml.Controls.Frame));

			MetadataBuilder_006.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.Frame());
			}
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Frame.BackStackProperty, typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Navigation.PageStackEntry>));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Frame.BackStackDepthProperty, typeof(int));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Frame.CacheSizeProperty, typeof(int));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Frame.CanGoBackProperty, typeof(bool));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Frame.CanGoForwardProperty, typeof(bool));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Frame.CurrentSourcePageTypeProperty, typeof(global::System.Type));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Frame.ForwardStackProperty, typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Navigation.PageStackEntry>));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Frame.IsNavigationStackEnabledProperty, typeof(bool));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Frame.SourcePageTypeProperty, typeof(global::System.Type));

			return type;
		}
	}
	internal static class MetadataBuilder_414
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(131, typeof (global::Microsoft.UI.Xaml.Controls.ListViewBaseHeaderItem));

			MetadataBuilder_006.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.ListViewBaseHeaderItem());
			}

			return type;
		}
	}
	internal static class MetadataBuilder_413
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(131, typeof (global::Microsoft.UI.Xaml.Controls.GridViewHeaderItem));

			MetadataBuilder_414.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.GridViewHeaderItem());
			}

			return type;
		}
	}
	internal static class MetadataBuilder_415
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(133, typeof (global::Microsoft.UI.Xaml.Controls.GridViewItem));

			MetadataBuilder_087.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.GridViewItem());
			}
			type.AddProperty("TemplateSettings", typeof (global::Microsoft.UI.Xaml.Controls.Primitives.GridViewItemTemplateSettings), static (instance, precedence) => ((global::Microsoft.UI.Xaml.Controls.GridViewItem)instance).TemplateSettings, null);

			return type;
		}
	}
	internal static class MetadataBuilder_416
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(131, typeof (global::Microsoft.UI.Xaml.Controls.GroupItem));

			MetadataBuilder_006.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.GroupItem());
			}

			return type;
		}
	}
	internal static class MetadataBuilder_417
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
		internal static global::Uno.UI.DataBinding.IBindableType Build()
			=> Build(null);

		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
		internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent)
		{
			var type = parent ?? new global::Uno.UI.DataBinding.BindableType(136, typeof (global::Microsoft.UI.Xaml.Controls.Hub));

			MetadataBuilder_001.Build(type);
			if (parent is null)
			{
				type.AddActivator(static () => new global::Microsoft.UI.Xaml.Controls.Hub());
			}
			type.AddProperty("SectionHeaders", typeof (global::Windows.Foundation.Collections.IObservableVector<object>), static (instance, precedence) => (global::Windows.Foundation.Collections.IObservableVector<object>)((global::Microsoft.UI.Xaml.Controls.Hub)instance).SectionHeaders, null);
			type.AddProperty("Sections", typeof (global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.HubSection>), static (instance, precedence) => ((global::Microsoft.UI.Xaml.Controls.Hub)instance).Sections, null);
			type.AddProperty("SectionsInView", typeof (global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Controls.HubSection>), static (instance, precedence) => ((global::Microsoft.UI.Xaml.Controls.Hub)instance).SectionsInView, null);
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Hub.DefaultSectionIndexProperty, typeof(int));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Hub.HeaderProperty, typeof(object));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Hub.HeaderTemplateProperty, typeof(global::Microsoft.UI.Xaml.DataTemplate));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Hub.IsActiveViewProperty, typeof(bool));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Hub.IsZoomedInViewProperty, typeof(bool));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Hub.OrientationProperty, typeof(global::Microsoft.UI.Xaml.Controls.Orientation));
			type.AddProperty(global::Microsoft.UI.Xaml.Controls.Hub.SemanticZoomOwnerProperty, typeof(global::Microsoft.UI.Xaml.Controls.SemanticZoom));

			return type;
		}
	}
}
