#pragma warning disable 105
using global::System.Threading.Tasks;
using global::Microsoft.UI.Xaml;
using global::Microsoft.UI.Xaml.Controls;
using global::Microsoft.UI.Xaml.Controls.Primitives;
using global::Microsoft.UI.Xaml.Data;
using global::Microsoft.UI.Xaml.Documents;
using global::Microsoft.UI.Xaml.Input;
using global::Microsoft.UI.Xaml.Media;
using global::Microsoft.UI.Xaml.Media.Animation;
using global::Windows.UI.Text;

using Windows.UI;
using Windows.UI.Popups;
using Colors = Microsoft.UI.Colors;

using System.Runtime.CompilerServices;
using global::Uno;
using global::Uno.UI;
using global::Uno.UI.Xaml;
using global::Uno.UI.Xaml.Core;
using global::Uno.UI.Xaml.Markup;
using global::Microsoft.UI.Xaml.Media;

namespace PririDor.WinUI
{
	/// <summary>
	/// GlobalStaticResources
	/// </summary>
	public sealed partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{ 
			/// <summary>
			/// Static entry point that casts the shared Instance to this class and runs the
			/// instance-side registration, so callers need no reference to the singleton. The cast
			/// throws InvalidCastException if Instance holds an object of another type, and a null
			/// Instance fails with NullReferenceException on the call. Unlike SuppressMessage,
			/// UnconditionalSuppressMessage is kept in the compiled assembly, so the trimming
			/// tools, and not only the IDE analyzer, stay quiet about IL2075 for this method.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2075")]
			public static void RegisterDefaultStyles_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa()
			{
				((ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa)Instance).RegisterDefaultStyles_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_Core();
			}

			/// <summary>
			/// Instance-side half of the registration. Because it runs on the singleton, the
			/// provider handed to the style system below is the same object whose
			/// GetResourceDictionary returns the shared dictionary field.
			/// </summary>
			void RegisterDefaultStyles_mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_Core()
			{
				// When this flag is false, the method does nothing, and Ripple gets no default
				// style registered from this provider.
				if (__LinkerHints.Is_PririDor_Ripple_Available)
				{
					// Passes this provider, not a Style object, against the Ripple type. No style
					// is built or looked up in this call; only the link from type to provider is
					// recorded.
					global::Microsoft.UI.Xaml.Style.RegisterDefaultStyleForType(typeof(global::PririDor.Ripple), this);
				}
			}

			/// <summary>
			/// This is an explicit interface implementation, so it can only be reached through an
			/// IXamlResourceDictionaryProvider reference. That is the form in which the
			/// registration above hands the singleton over.
			/// </summary>
			global::Microsoft.UI.Xaml.ResourceDictionary global::Uno.UI.IXamlResourceDictionaryProvider.GetResourceDictionary()
			{
				// Returns the field as it is, with no creation or copying here. Every caller
				// shares the one dictionary object the field holds, and gets null if the field is
				// unset.
				return mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_ResourceDictionary;
			}

			/// <summary>
			/// Holds FrameworkTemplateBuilder references in static fields, so each slot has one
			/// value for the whole application and is shared by every user of this class. There are
			/// 55 slots, the same count as the Build methods below.
			/// </summary>
			internal static class TemplateBuilderCache
			{
				/// <summary>
				/// Static reference fields start as null, so any code reading a slot has to handle
				/// null until a builder has been stored in it. The fields are public and not
				/// readonly, so any code with access can overwrite a slot, and every later reader
				/// sees the replacement.
				/// </summary>
				public static Uno.UI.FrameworkTemplateBuilder Builder01;
				public static Uno.UI.FrameworkTemplateBuilder Builder02;
				public static Uno.UI.FrameworkTemplateBuilder Builder03;
				public static Uno.UI.FrameworkTemplateBuilder Builder04;
				public static Uno.UI.FrameworkTemplateBuilder Builder05;
				public static Uno.UI.FrameworkTemplateBuilder Builder06;
				public static Uno.UI.FrameworkTemplateBuilder Builder07;
				public static Uno.UI.FrameworkTemplateBuilder Builder08;
				public static Uno.UI.FrameworkTemplateBuilder Builder09;
				public static Uno.UI.FrameworkTemplateBuilder Builder10;
				public static Uno.UI.FrameworkTemplateBuilder Builder11;
				public static Uno.UI.FrameworkTemplateBuilder Builder12;
				public static Uno.UI.FrameworkTemplateBuilder Builder13;
				public static Uno.UI.FrameworkTemplateBuilder Builder14;
				public static Uno.UI.FrameworkTemplateBuilder Builder15;
				public static Uno.UI.FrameworkTemplateBuilder Builder16;
				public static Uno.UI.FrameworkTemplateBuilder Builder17;
				public static Uno.UI.FrameworkTemplateBuilder Builder18;
				public static Uno.UI.FrameworkTemplateBuilder Builder19;
				public static Uno.UI.FrameworkTemplateBuilder Builder20;
				public static Uno.UI.FrameworkTemplateBuilder Builder21;
				public static Uno.UI.FrameworkTemplateBuilder Builder22;
				public static Uno.UI.FrameworkTemplateBuilder Builder23;
				public static Uno.UI.FrameworkTemplateBuilder Builder24;
				public static Uno.UI.FrameworkTemplateBuilder Builder25;
				public static Uno.UI.FrameworkTemplateBuilder Builder26;
				public static Uno.UI.FrameworkTemplateBuilder Builder27;
				public static Uno.UI.FrameworkTemplateBuilder Builder28;
				public static Uno.UI.FrameworkTemplateBuilder Builder29;
				public static Uno.UI.FrameworkTemplateBuilder Builder30;
				public static Uno.UI.FrameworkTemplateBuilder Builder31;
				public static Uno.UI.FrameworkTemplateBuilder Builder32;
				public static Uno.UI.FrameworkTemplateBuilder Builder33;
				public static Uno.UI.FrameworkTemplateBuilder Builder34;
				public static Uno.UI.FrameworkTemplateBuilder Builder35;
				public static Uno.UI.FrameworkTemplateBuilder Builder36;
				public static Uno.UI.FrameworkTemplateBuilder Builder37;
				public static Uno.UI.FrameworkTemplateBuilder Builder38;
				public static Uno.UI.FrameworkTemplateBuilder Builder39;
				public static Uno.UI.FrameworkTemplateBuilder Builder40;
				public static Uno.UI.FrameworkTemplateBuilder Builder41;
				public static Uno.UI.FrameworkTemplateBuilder Builder42;
				public static Uno.UI.FrameworkTemplateBuilder Builder43;
				public static Uno.UI.FrameworkTemplateBuilder Builder44;
				public static Uno.UI.FrameworkTemplateBuilder Builder45;
				public static Uno.UI.FrameworkTemplateBuilder Builder46;
				public static Uno.UI.FrameworkTemplateBuilder Builder47;
				public static Uno.UI.FrameworkTemplateBuilder Builder48;
				public static Uno.UI.FrameworkTemplateBuilder Builder49;
				public static Uno.UI.FrameworkTemplateBuilder Builder50;
				public static Uno.UI.FrameworkTemplateBuilder Builder51;
				public static Uno.UI.FrameworkTemplateBuilder Builder52;
				public static Uno.UI.FrameworkTemplateBuilder Builder53;
				public static Uno.UI.FrameworkTemplateBuilder Builder54;
				/// <summary>
				/// Last slot. Slot numbers run from 01 to 55 with two-digit padding, while the
				/// ResDicΞ indices in the Build method names below run from 7 to 262, so a slot
				/// number is not a ResDicΞ index.
				/// </summary>
				public static Uno.UI.FrameworkTemplateBuilder Builder55;
			}

			/// <summary>
			/// Every Build method has this shape. It takes the owner and the materialization
			/// settings, constructs a new instance of the like-named class under __Resources, and
			/// returns that object's Build result unchanged. Because a new object is made on each
			/// call, no state carries over between two materializations through this method. Both
			/// parameters are passed on untouched, so a null owner or settings value reaches the
			/// inner Build as it is.
			/// </summary>
			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ7_StyΞ12_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				// The created object is not stored anywhere by this method. Only the returned
				// element leaves it.
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ7_StyΞ12_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ9_StyΞ13_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				// A static method with this signature converts directly to a delegate that takes
				// an object and a TemplateMaterializationSettings and returns a UIElement. The
				// method group can therefore be used as a factory without wrapping it in a lambda.
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ9_StyΞ13_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ11_StyΞ11_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ11_StyΞ11_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ13_StyΞ8_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ13_StyΞ8_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ14_StyΞ0_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ14_StyΞ0_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ15_StyΞ10_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ15_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ20_StyΞ40_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ20_StyΞ40_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ29_StyΞ13_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ29_StyΞ13_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ49_StyΞ5_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ49_StyΞ5_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			/// <summary>
			/// This name ends in ItePanTem instead of ConTem, and the method calls the class of
			/// that same name. Its signature and return type match the others, so it fits the same
			/// delegate shape.
			/// </summary>
			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ50_StyΞ18_Set_ValΞ0_ItePanTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ50_StyΞ18_Set_ValΞ0_ItePanTem().Build(__owner, __settings);
			}

			/// <summary>
			/// Shares ResDicΞ50 with the method above but has a different StyΞ number, so the two
			/// construct separate classes. The pair shows that a ResDicΞ index alone does not
			/// identify a method.
			/// </summary>
			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ50_StyΞ19_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ50_StyΞ19_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ52_StyΞ7_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ52_StyΞ7_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			/// <summary>
			/// The only name here without StyΞ and Set_ValΞ segments. It still follows the same
			/// construct-then-Build pattern and the same signature.
			/// </summary>
			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ53_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ53_ConTem().Build(__owner, __settings);
			}

			/// <summary>
			/// Ends in DatTem, yet it returns a UIElement like the rest. The element it yields
			/// comes entirely from that class's Build, whatever the suffix.
			/// </summary>
			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ54_StyΞ1_Set_ValΞ0_DatTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ54_StyΞ1_Set_ValΞ0_DatTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ64_StyΞ2_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ64_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ65_StyΞ12_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ65_StyΞ12_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ66_StyΞ7_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ66_StyΞ7_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ78_StyΞ10_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ78_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ79_StyΞ10_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ79_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ93_StyΞ8_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ93_StyΞ8_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ96_StyΞ4_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ96_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ97_StyΞ4_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ97_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ98_StyΞ3_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ98_StyΞ3_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			/// <summary>
			/// Nothing here catches exceptions. If the inner class's constructor or its Build
			/// throws, the exception passes straight out to whoever asked for the element.
			/// </summary>
			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ99_StyΞ3_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ99_StyΞ3_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ101_StyΞ4_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ101_StyΞ4_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ108_StyΞ2_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ108_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ109_StyΞ18_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ109_StyΞ18_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			/// <summary>
			/// ResDicΞ indices jump from 109 to 183 at this point. Throughout the list, methods are
			/// ordered by ResDicΞ index and then by StyΞ index, and a new entry placed by the same
			/// order keeps the list easy to scan.
			/// </summary>
			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ183_StyΞ12_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ183_StyΞ12_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ185_StyΞ10_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ185_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ186_StyΞ10_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ186_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ189_StyΞ3_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ189_StyΞ3_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ190_StyΞ6_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ190_StyΞ6_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ191_StyΞ6_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ191_StyΞ6_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ192_StyΞ9_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ192_StyΞ9_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ193_StyΞ1_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ193_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ194_StyΞ1_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				// Consecutive ResDicΞ indices 193, 194 and 195 all use StyΞ1. Each still maps to
				// its own class, so all three name segments are needed to tell them apart.
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ194_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ195_StyΞ1_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ195_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ196_StyΞ13_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				// The declared return type is UIElement. Callers receive the base type and must
				// cast to reach members of the concrete root that the inner Build created.
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ196_StyΞ13_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ200_StyΞ3_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ200_StyΞ3_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ201_StyΞ9_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ201_StyΞ9_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ202_StyΞ11_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ202_StyΞ11_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ212_StyΞ12_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ212_StyΞ12_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ214_StyΞ5_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ214_StyΞ5_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ215_StyΞ1_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ215_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ216_StyΞ5_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ216_StyΞ5_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ222_StyΞ1_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ222_StyΞ1_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			/// <summary>
			/// The parameters are named with leading double underscores, and the call forwards them
			/// by position. Reordering them in either place would change which value the inner
			/// Build receives.
			/// </summary>
			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ223_StyΞ10_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ223_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ241_StyΞ3_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ241_StyΞ3_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ242_StyΞ10_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ242_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ243_StyΞ12_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ243_StyΞ12_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ244_StyΞ2_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ244_StyΞ2_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ245_StyΞ6_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ245_StyΞ6_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ251_StyΞ9_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ251_StyΞ9_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ252_StyΞ9_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ252_StyΞ9_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			/// <summary>
			/// Last builder. Like every Build method here, it has no access modifier and so is
			/// private and static. Only code inside this class, including nested types such as
			/// TemplateBuilderCache, can refer to it.
			/// </summary>
			static global::Microsoft.UI.Xaml.UIElement Build_ResDicΞ262_StyΞ10_Set_ValΞ0_ConTem(object __owner, global::Uno.UI.TemplateMaterializationSettings __settings)
			{
				return new global::PririDor.WinUI.__Resources.__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa.__ResDicΞ262_StyΞ10_Set_ValΞ0_ConTem().Build(__owner, __settings);
			}

			/// <summary>
			/// One NameScope, created when the class is first initialized and shared by all code in
			/// this class. The field is private but not readonly, so code inside the class can
			/// replace it at run time, and every later reader would then see the new scope.
			/// </summary>
			private static global::Microsoft.UI.Xaml.NameScope __nameScope = new global::Microsoft.UI.Xaml.NameScope();
		}

	}
}



#pragma warning restore 105
