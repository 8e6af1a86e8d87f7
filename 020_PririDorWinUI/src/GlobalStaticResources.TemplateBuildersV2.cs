/*
 * Registers a default style for the Ripple control and hands out a resource dictionary through
 * Uno's IXamlResourceDictionaryProvider interface. It also holds a set of private static methods
 * that build template content. The public static RegisterDefaultStyles method reaches the
 * singleton through Instance and delegates to a private instance method. That method registers the
 * style only when a linker hint flag is set, passing this object as the provider. Each Build_
 * method forwards its owner and materialization settings to a new object of the matching class
 * under PririDor.WinUI.__Resources and returns the UIElement that object's Build produces. The
 * only field declared below is a NameScope created once when the type is initialized.
 */
namespace PririDor.WinUI
{
	/// <summary>
	/// GlobalStaticResources
	/// </summary>
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Static entry point for default-style registration, so callers need no instance. It
			/// fetches Instance and casts it to this nested type. If Instance holds any other type,
			/// the cast throws InvalidCastException before any style is registered. The attribute
			/// silences the IL2075 trimming warning for this method only. Nothing here records a
			/// previous call, so calling it again runs the registration again.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2075")]
			public static void RegisterDefaultStyles_mergedpages_v2_44627d8de4433209f2b1934267892e44()
			{
				((global::PririDor.WinUI.GlobalStaticResources.ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44)global::PririDor.WinUI.GlobalStaticResources.ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44.Instance).RegisterDefaultStyles_mergedpages_v2_44627d8de4433209f2b1934267892e44_Core();
			}

			/// <summary>
			/// Runs as an instance method so that this object, the provider, is what gets passed to
			/// RegisterDefaultStyleForType. When the flag below is false, the method returns
			/// without registering anything, and Ripple gets no default style from this provider.
			/// </summary>
			private void RegisterDefaultStyles_mergedpages_v2_44627d8de4433209f2b1934267892e44_Core()
			{
				// Branches on the static __LinkerHints.Is_PririDor_Ripple_Available value. When it
				// is false, the typeof(Ripple) expression inside is never evaluated at run time.
				if (__LinkerHints.Is_PririDor_Ripple_Available)
				{
					// Registers this object, seen through its IXamlResourceDictionaryProvider
					// interface, against the Ripple type. No dictionary is passed here; code
					// holding the provider reaches the dictionary through GetResourceDictionary.
					global::Microsoft.UI.Xaml.Style.RegisterDefaultStyleForType(typeof(global::PririDor.WinUI.Ripple), this);
				}
			}

			/// <summary>
			/// This is an explicit interface implementation, so it can be called only through an
			/// IXamlResourceDictionaryProvider reference, not on the class type directly. It
			/// returns the field as it stands and creates nothing. Every call therefore yields the
			/// same object until that field is reassigned, and if the field is null, null is
			/// returned.
			/// </summary>
			global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary()
			{
				return mergedpages_v2_44627d8de4433209f2b1934267892e44_ResourceDictionary;
			}

			/// <summary>
			/// These private static methods share one shape: they take (object owner,
			/// TemplateMaterializationSettings settings) and return a UIElement, so any of them
			/// fits wherever that signature is expected. This one constructs a new
			/// __ResDicΞ0_StyΞ12_Set_ValΞ0_ConTem object and returns what its Build produces.
			/// Because a new object is made on each call, two calls never share that object's
			/// state.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ0_StyΞ12_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ0_StyΞ12_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Neither __owner nor __settings is checked here. A null argument reaches the
			/// builder's Build exactly as given, and whatever Build does with it is what the caller
			/// sees.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ4_StyΞ4_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ4_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Any exception from the builder's constructor or from its Build is not caught here
			/// and goes straight to the caller of this method.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ5_StyΞ3_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ5_StyΞ3_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// The result is exactly what Build returns, with no wrapping, caching or type check in
			/// between. If Build returns null, so does this method.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ6_StyΞ3_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ6_StyΞ3_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// The builder object is not stored anywhere by this method. Once Build returns, only
			/// what Build itself attached to the returned element outlives the call.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ7_StyΞ4_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ7_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Renaming or moving the __ResDicΞ8_StyΞ4_Set_ValΞ0_ConTem class means changing the
			/// type name in this one expression; nothing else in this class refers to it.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ8_StyΞ4_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ8_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// The argument order matches the method's own parameters: owner first, then settings.
			/// Swapping them in any of these forwards would not compile, because the builder
			/// expects an object followed by a TemplateMaterializationSettings.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ9_StyΞ2_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ9_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Being private, this method, like its neighbours, can be referenced only from inside
			/// GlobalStaticResources.ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ11_StyΞ10_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ11_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Same forwarding pattern; the builder class is paired one to one with this method by
			/// sharing its name after the Build_ prefix.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ16_StyΞ40_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ16_StyΞ40_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ18_StyΞ16_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ18_StyΞ16_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ23_StyΞ10_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ23_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Differs from its neighbours in that it builds from an ItePanTem class rather than a
			/// ConTem class. The signature and the forwarding are the same. This method and the
			/// next both belong to ResDicΞ24, and each has its own builder class.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ24_StyΞ22_Set_ValΞ0_ItePanTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ24_StyΞ22_Set_ValΞ0_ItePanTem().Build(__owner, __settings);
			}
			/// <summary>
			/// The second ResDicΞ24 builder, for StyΞ23. It is separate from the StyΞ22 one above,
			/// so changing one leaves the other's output untouched.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ24_StyΞ23_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ24_StyΞ23_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ45_StyΞ8_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ45_StyΞ8_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ47_StyΞ2_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ47_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ48_StyΞ12_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ48_StyΞ12_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ49_StyΞ7_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ49_StyΞ7_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ52_StyΞ12_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ52_StyΞ12_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ53_StyΞ9_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ53_StyΞ9_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ54_StyΞ9_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ54_StyΞ9_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ55_StyΞ9_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ55_StyΞ9_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// The only method here whose name carries neither StyΞ, Set nor ValΞ segments, just
			/// ResDicΞ75 and ConTem. It still takes the same owner and settings pair and returns a
			/// UIElement.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ75_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ75_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ76_StyΞ8_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ76_StyΞ8_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ79_StyΞ4_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ79_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ82_StyΞ4_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ82_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ83_StyΞ2_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ83_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ91_StyΞ4_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ91_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Every call allocates one builder object before building, so materializing this
			/// template many times allocates that many builders as well as the elements they
			/// return.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ94_StyΞ18_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ94_StyΞ18_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ120_StyΞ19_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ120_StyΞ19_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ122_StyΞ7_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ122_StyΞ7_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// The settings object is handed on untouched, so any choice it carries is applied by
			/// the builder's Build, not by this method.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ123_StyΞ6_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ123_StyΞ6_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ124_StyΞ13_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ124_StyΞ13_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ125_StyΞ11_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ125_StyΞ11_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ127_StyΞ10_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ127_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// ResDicΞ127 above and ResDicΞ128 here both use StyΞ10, but they are separate builder
			/// classes with separate Build calls.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ128_StyΞ10_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ128_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ129_StyΞ11_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ129_StyΞ11_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ130_StyΞ9_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ130_StyΞ9_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ132_StyΞ10_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ132_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ133_StyΞ2_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ133_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Same forwarding pattern. Because the method is static, no instance of this provider
			/// class is needed to produce the element.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ134_StyΞ2_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ134_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ135_StyΞ6_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ135_StyΞ6_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ136_StyΞ4_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ136_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// For ResDicΞ141, ResDicΞ149, ResDicΞ150, ResDicΞ163 and ResDicΞ191, the builder name
			/// uses StyΞ1. Each still maps to its own builder class.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ141_StyΞ1_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ141_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ142_StyΞ13_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ142_StyΞ13_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ143_StyΞ14_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ143_StyΞ14_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ145_StyΞ12_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ145_StyΞ12_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ149_StyΞ1_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ149_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ150_StyΞ1_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ150_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ151_StyΞ8_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ151_StyΞ8_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// The owner object is passed by reference and is not replaced or inspected here, so
			/// the builder receives the same object the caller supplied.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ160_StyΞ14_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ160_StyΞ14_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ162_StyΞ5_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ162_StyΞ5_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ163_StyΞ1_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ163_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ165_StyΞ5_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ165_StyΞ5_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Same pattern again: one new builder, one Build call, and its result returned.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ167_StyΞ2_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ167_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ168_StyΞ10_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ168_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// Nothing here depends on RegisterDefaultStyles having run first. These builders can
			/// be called in any order and before or after style registration.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ191_StyΞ1_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ191_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ192_StyΞ14_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ192_StyΞ14_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ193_StyΞ15_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ193_StyΞ15_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ195_StyΞ10_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ195_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ196_StyΞ9_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ196_StyΞ9_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// The last builder method, for ResDicΞ202 and StyΞ8. Any new method of this kind needs
			/// the same two parameters to match the others.
			/// </summary>
			private static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ202_StyΞ8_Set_ValΞ0_ConTem(global::System.Object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v2_44627d8de4433209f2b1934267892e44.__ResDicΞ202_StyΞ8_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}
			/// <summary>
			/// A single static NameScope created when the type is initialized and held for the life
			/// of the type. Any code in this class that refers to it shares this one instance
			/// rather than getting a new scope per call. The field is not readonly, so it can be
			/// reassigned.
			/// </summary>
			private static global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();
		}
	}
}
