#pragma warning disable 114 // The member 'Page.Resources' hides the inherited member 'FrameworkElement.Resources'. Use the new keyword if hiding was intended.
#pragma warning disable 108 // A using namespace directive can only be applied to namespaces; 'AutomationAnnotationType' is a type. Consider a 'using static' directive instead
#pragma warning disable 105 // The using namespace directive for 'Windows.Foundation.Collections' duplicates an automatically imported namespace
#pragma warning disable 105 // The using namespace directive for 'Uno.UI' duplicates an automatically imported namespace
#pragma warning disable 105 // The using namespace directive for 'Android.Gms.Common' duplicates an automatically imported namespace
#pragma warning disable 105 // The using namespace directive for 'OpenTK.Graphics.ES30' duplicates an automatically imported namespace
#pragma warning disable 472 // The result of 'expression' is always 'value' (except for warnings).
#pragma warning disable 219 // The variable 'variable' is assigned but its value is never used
#pragma warning disable 164 // This label has not been referenced
#pragma warning disable 162 // Unreachable code
#pragma warning disable 114 // 'BindingOverride<T>.DefaultValue' hides inherited member 'Setter.DefaultValue'. Use the new keyword if hiding was intended.
#pragma warning disable 109 // The member 'Foo' does not hide an inherited member; the new keyword is not required

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_212(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ContentDialog)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultContentDialogStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_213(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.DatePicker)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultDatePickerStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_214(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.DatePickerFlyoutPresenter)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultDatePickerFlyoutPresenterStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_215(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.FlyoutPresenter)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultFlyoutPresenterStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_216(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.HyperlinkButton)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultHyperlinkButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_217(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ListViewItem)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultListViewItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_218(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ListView)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultListViewStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_219(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MediaTransportControls)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultMediaTransportControlsStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_220(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultMenuFlyoutItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_221(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutPresenter)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultMenuFlyoutPresenterStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_222(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutSeparator)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultMenuFlyoutSeparatorStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_223(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultMenuFlyoutSubItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_224(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationView)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultNavigationViewStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_225(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultNavigationViewItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_226(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.PasswordBox)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultPasswordBoxStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_227(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.PipsPager)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultPipsPagerStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_228(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultProgressBarStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_229(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultProgressRingStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_230(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RadioButton)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultRadioButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_231(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultRadioMenuFlyoutItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_232(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RatingControl)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultRatingControlStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_233(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::PririDor.WinUI.Ripple)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultRippleStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_234(object __ResourceOwner_1){
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Style()
					{
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Slider)
					}, (__p1) => { __p1.BasedOn= (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDefaultSliderStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}));
			}
		}
	}
}
