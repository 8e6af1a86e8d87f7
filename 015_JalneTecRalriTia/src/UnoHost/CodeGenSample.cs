/*
 * Builds the metadata that the Uno binding engine uses to reach properties of DependencyObject and
 * UIElement without reflection. Calling either class's Build() creates a fresh BindableType,
 * registers an activator that constructs the type, and adds each property by name with static
 * getter and setter delegates, or by its DependencyProperty. UIElementBindings.Build passes its
 * own BindableType into DependencyObjectBindings.Build, so the DependencyObject properties land on
 * the UIElement metadata without a second activator. All accessors receive the target as object
 * and cast it to the concrete type before touching the property.
 */
namespace JalneTec.RalriTia.UnoHost {
    
    
    /// <summary>
    /// DependencyObjectBindings provides binding metadata for the DependencyObject XAML type
    /// </summary>
    internal static class DependencyObjectBindings {
        /// <summary>
        /// Entry point for callers that want standalone DependencyObject metadata; it carries the
        /// same trimming suppressions as the overload it forwards to.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
        internal static global::Uno.UI.DataBinding.IBindableType Build() {
            // A null parent makes the overload allocate its own BindableType and register the
            // activator, so the result describes DependencyObject as a type that can be created on
            // its own.
            return Build(null);
        }

        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
        internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent) {
            // Either the caller's metadata object or a new one; every property added below goes
            // onto whichever instance this ends up being.
            global::Uno.UI.DataBinding.BindableType bindableType;
            // Create BindableType for type 'Microsoft.UI.Xaml.DependencyObject' if it does not already exist
            bindableType = parent ?? new global::Uno.UI.DataBinding.BindableType(2, typeof(global::Microsoft.UI.Xaml.DependencyObject));
            // With a parent supplied, the metadata describes a derived type such as UIElement, so
            // adding a DependencyObject activator here would place a constructor for the wrong
            // type on it; only the top-most Build registers one.
            if (parent == null) {
                // If this is the top-most built type, add creation of this type to the metadata provider
                bindableType.AddActivator(CreateInstance);
            }
            // Add properties to the BindableType<Microsoft.UI.Xaml.DependencyObject> builder
            bindableType.AddProperty("Dispatcher", typeof(global::Windows.UI.Core.CoreDispatcher), GetDispatcher, null);
            // Both dispatcher properties get a null setter, so they are registered as readable
            // only; binding can read them but has no delegate to write through.
            bindableType.AddProperty("DispatcherQueue", typeof(global::Microsoft.UI.Dispatching.DispatcherQueue), GetDispatcherQueue, null);
            // The same instance that was passed in as parent is returned when one was given, so
            // callers may ignore the return value in the chained case.
            return bindableType;
        }

        /// <summary>
        /// Activator registered only from the parameterless path; it returns a plain
        /// DependencyObject boxed as object.
        /// </summary>
        private static object CreateInstance() {
            return new global::Microsoft.UI.Xaml.DependencyObject();
        }

        /// <summary>
        /// The cast throws InvalidCastException if the binding engine hands over an object that is
        /// not a DependencyObject; there is no type check before it.
        /// </summary>
        private static object GetDispatcher(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.DependencyObject)instance).Dispatcher;
        }

        /// <summary>
        /// Same pattern as GetDispatcher, reading the queue straight off the instance.
        /// </summary>
        private static object GetDispatcherQueue(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.DependencyObject)instance).DispatcherQueue;
        }
    }
    
    /// <summary>
    /// UIElementBindings provides binding metadata for the UIElement XAML type
    /// </summary>
    internal static class UIElementBindings {
        /// <summary>
        /// Parameterless entry for standalone UIElement metadata, forwarding with a null parent
        /// just as DependencyObjectBindings does.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026")]
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111")]
        internal static global::Uno.UI.DataBinding.IBindableType Build() {
            // Null parent here means this call owns the BindableType and will register the
            // UIElement activator below.
            return Build(null);
        }

        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="`typeof(Exception)` emits IL2026 because of `Exception.TargetSite`, which is not used.")]
        [System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="`typeof(Type)` emits IL2111 because of `Type.TypeInitializer`, which is not used.")]
        internal static global::Uno.UI.DataBinding.IBindableType Build(global::Uno.UI.DataBinding.BindableType parent) {
            // When a subclass builder passes its own metadata in, UIElement's properties are added
            // to that object rather than to a new one.
            global::Uno.UI.DataBinding.BindableType bindableType;
            // Create BindableType for type 'Microsoft.UI.Xaml.UIElement' if it does not already exist
            bindableType = parent ?? new global::Uno.UI.DataBinding.BindableType(69, typeof(global::Microsoft.UI.Xaml.UIElement));
            // Passing the non-null bindableType makes DependencyObjectBindings add Dispatcher and
            // DispatcherQueue to this metadata and skip its own activator, so one UIElement
            // description holds both levels of properties.
            DependencyObjectBindings.Build(bindableType);
            // This check runs after the DependencyObject chain, so the only activator a top-level
            // UIElement build registers is the one that constructs a UIElement.
            if (parent == null) {
                // If this is the top-most built type, add creation of this type to the metadata provider
                bindableType.AddActivator(CreateInstance);
            }
            // Add properties to the BindableType<Microsoft.UI.Xaml.UIElement> builder
            bindableType.AddProperty("CenterPoint", typeof(global::System.Numerics.Vector3), GetCenterPoint, SetCenterPoint);
            // Name-based registrations pair each property with explicit accessors; a null setter,
            // as for DesiredSize, ActualSize, ActualOffset, RenderSize, Handle and
            // KeyboardAccelerators, leaves that property readable only.
            bindableType.AddProperty("OpacityTransition", typeof(global::Microsoft.UI.Xaml.ScalarTransition), GetOpacityTransition, SetOpacityTransition);
            bindableType.AddProperty("RasterizationScale", typeof(double), GetRasterizationScale, SetRasterizationScale);
            bindableType.AddProperty("Rotation", typeof(float), GetRotation, SetRotation);
            bindableType.AddProperty("RotationAxis", typeof(global::System.Numerics.Vector3), GetRotationAxis, SetRotationAxis);
            bindableType.AddProperty("RotationTransition", typeof(global::Microsoft.UI.Xaml.ScalarTransition), GetRotationTransition, SetRotationTransition);
            bindableType.AddProperty("Scale", typeof(global::System.Numerics.Vector3), GetScale, SetScale);
            bindableType.AddProperty("ScaleTransition", typeof(global::Microsoft.UI.Xaml.Vector3Transition), GetScaleTransition, SetScaleTransition);
            bindableType.AddProperty("TransformMatrix", typeof(global::System.Numerics.Matrix4x4), GetTransformMatrix, SetTransformMatrix);
            bindableType.AddProperty("TranslationTransition", typeof(global::Microsoft.UI.Xaml.Vector3Transition), GetTranslationTransition, SetTranslationTransition);
            bindableType.AddProperty("DesiredSize", typeof(global::Windows.Foundation.Size), GetDesiredSize, null);
            bindableType.AddProperty("ActualSize", typeof(global::System.Numerics.Vector2), GetActualSize, null);
            bindableType.AddProperty("ActualOffset", typeof(global::System.Numerics.Vector3), GetActualOffset, null);
            bindableType.AddProperty("Translation", typeof(global::System.Numerics.Vector3), GetTranslation, SetTranslation);
            bindableType.AddProperty("RenderSize", typeof(global::Windows.Foundation.Size), GetRenderSize, null);
            bindableType.AddProperty("Handle", typeof(global::System.IntPtr), GetHandle, null);
            bindableType.AddProperty("KeyboardAccelerators", typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Input.KeyboardAccelerator>), GetKeyboardAccelerators, null);
            bindableType.AddProperty("XamlRoot", typeof(global::Microsoft.UI.Xaml.XamlRoot), GetXamlRoot, SetXamlRoot);
            // From here on the overload takes the DependencyProperty itself plus its value type
            // and no accessor delegates, so reads and writes for these go through the dependency
            // property rather than through methods in this class.
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.AccessKeyProperty, typeof(string));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.AccessKeyScopeOwnerProperty, typeof(global::Microsoft.UI.Xaml.DependencyObject));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.CacheModeProperty, typeof(global::Microsoft.UI.Xaml.Media.CacheMode));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.CompositeModeProperty, typeof(global::Microsoft.UI.Xaml.Media.ElementCompositeMode));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.ExitDisplayModeOnAccessKeyInvokedProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.IsAccessKeyScopeProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.IsDoubleTapEnabledProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.IsHoldingEnabledProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.IsRightTapEnabledProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.IsTapEnabledProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.KeyTipHorizontalOffsetProperty, typeof(double));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.KeyTipPlacementModeProperty, typeof(global::Microsoft.UI.Xaml.Input.KeyTipPlacementMode));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.KeyTipTargetProperty, typeof(global::Microsoft.UI.Xaml.DependencyObject));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.KeyTipVerticalOffsetProperty, typeof(double));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.LightsProperty, typeof(global::System.Collections.Generic.IList<global::Microsoft.UI.Xaml.Media.XamlLight>));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.Transform3DProperty, typeof(global::Microsoft.UI.Xaml.Media.Media3D.Transform3D));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.ShadowProperty, typeof(global::Microsoft.UI.Xaml.Media.Shadow));
            // Clip is registered with RectangleGeometry as its value type, so that is the type the
            // binding metadata reports for it.
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.ClipProperty, typeof(global::Microsoft.UI.Xaml.Media.RectangleGeometry));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.RenderTransformProperty, typeof(global::Microsoft.UI.Xaml.Media.Transform));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.RenderTransformOriginProperty, typeof(global::Windows.Foundation.Point));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.ProjectionProperty, typeof(global::Microsoft.UI.Xaml.Media.Projection));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.XYFocusKeyboardNavigationProperty, typeof(global::Microsoft.UI.Xaml.Input.XYFocusKeyboardNavigationMode));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.XYFocusDownNavigationStrategyProperty, typeof(global::Microsoft.UI.Xaml.Input.XYFocusNavigationStrategy));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.XYFocusLeftNavigationStrategyProperty, typeof(global::Microsoft.UI.Xaml.Input.XYFocusNavigationStrategy));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.XYFocusRightNavigationStrategyProperty, typeof(global::Microsoft.UI.Xaml.Input.XYFocusNavigationStrategy));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.XYFocusUpNavigationStrategyProperty, typeof(global::Microsoft.UI.Xaml.Input.XYFocusNavigationStrategy));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.TabFocusNavigationProperty, typeof(global::Microsoft.UI.Xaml.Input.KeyboardNavigationMode));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.UseLayoutRoundingProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.FocusStateProperty, typeof(global::Microsoft.UI.Xaml.FocusState));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.TabIndexProperty, typeof(int));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.XYFocusUpProperty, typeof(global::Microsoft.UI.Xaml.DependencyObject));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.XYFocusDownProperty, typeof(global::Microsoft.UI.Xaml.DependencyObject));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.XYFocusLeftProperty, typeof(global::Microsoft.UI.Xaml.DependencyObject));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.XYFocusRightProperty, typeof(global::Microsoft.UI.Xaml.DependencyObject));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.HighContrastAdjustmentProperty, typeof(global::Microsoft.UI.Xaml.ElementHighContrastAdjustment));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.CanBeScrollAnchorProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.ManipulationModeProperty, typeof(global::Microsoft.UI.Xaml.Input.ManipulationModes));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.CanDragProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.AllowDropProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.PointerCapturesProperty, typeof(global::System.Collections.Generic.IReadOnlyList<global::Microsoft.UI.Xaml.Input.Pointer>));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.IsHitTestVisibleProperty, typeof(bool));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.OpacityProperty, typeof(double));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.VisibilityProperty, typeof(global::Microsoft.UI.Xaml.Visibility));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.TransitionsProperty, typeof(global::Microsoft.UI.Xaml.Media.Animation.TransitionCollection));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.ContextFlyoutProperty, typeof(global::Microsoft.UI.Xaml.Controls.Primitives.FlyoutBase));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.KeyboardAcceleratorPlacementModeProperty, typeof(global::Microsoft.UI.Xaml.Input.KeyboardAcceleratorPlacementMode));
            bindableType.AddProperty(global::Microsoft.UI.Xaml.UIElement.KeyboardAcceleratorPlacementTargetProperty, typeof(global::Microsoft.UI.Xaml.DependencyObject));
            // Returns the populated metadata, which for a top-level call holds the activator, the
            // two dispatcher properties and every UIElement property listed above.
            return bindableType;
        }

        /// <summary>
        /// Activator for the top-level case; it builds a bare UIElement with no template or
        /// content.
        /// </summary>
        private static object CreateInstance() {
            return new global::Microsoft.UI.Xaml.UIElement();
        }

        /// <summary>
        /// Vector3 is a struct, so the returned object is a boxed copy; changing its fields would
        /// not move the element's CenterPoint.
        /// </summary>
        private static object GetCenterPoint(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).CenterPoint;
        }

        /// <summary>
        /// Unboxing null into a Vector3 would throw a NullReferenceException, so a null value is
        /// dropped and the current CenterPoint stays as it was.
        /// </summary>
        private static void SetCenterPoint(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            if (value != null) {
                ((global::Microsoft.UI.Xaml.UIElement)instance).CenterPoint = (global::System.Numerics.Vector3)value;
            }
        }

        private static object GetOpacityTransition(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).OpacityTransition;
        }

        /// <summary>
        /// ScalarTransition is a reference type, so there is no null guard here: a null value is
        /// cast and assigned, clearing the transition.
        /// </summary>
        private static void SetOpacityTransition(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            ((global::Microsoft.UI.Xaml.UIElement)instance).OpacityTransition = (global::Microsoft.UI.Xaml.ScalarTransition)value;
        }

        /// <summary>
        /// Returns the double boxed as object for the binding engine.
        /// </summary>
        private static object GetRasterizationScale(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).RasterizationScale;
        }

        /// <summary>
        /// Unboxing requires an exact match, so value must be a boxed double; a boxed float or int
        /// throws InvalidCastException before any assignment happens.
        /// </summary>
        private static void SetRasterizationScale(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            if (value != null) {
                ((global::Microsoft.UI.Xaml.UIElement)instance).RasterizationScale = (double)value;
            }
        }

        /// <summary>
        /// Rotation is a float, unlike the double-typed RasterizationScale and Opacity, and the
        /// registration above declares it as float.
        /// </summary>
        private static object GetRotation(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).Rotation;
        }

        /// <summary>
        /// Only a boxed float passes the unbox; for example a boxed 45.0 double fails with
        /// InvalidCastException, while a boxed 45f sets the rotation to 45.
        /// </summary>
        private static void SetRotation(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            if (value != null) {
                ((global::Microsoft.UI.Xaml.UIElement)instance).Rotation = (float)value;
            }
        }

        private static object GetRotationAxis(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).RotationAxis;
        }

        /// <summary>
        /// Same null guard as the other struct setters: a null value leaves the existing axis
        /// unchanged.
        /// </summary>
        private static void SetRotationAxis(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            if (value != null) {
                ((global::Microsoft.UI.Xaml.UIElement)instance).RotationAxis = (global::System.Numerics.Vector3)value;
            }
        }

        private static object GetRotationTransition(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).RotationTransition;
        }

        /// <summary>
        /// Reference-type setter, so null is accepted and assigned just like a real transition.
        /// </summary>
        private static void SetRotationTransition(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            ((global::Microsoft.UI.Xaml.UIElement)instance).RotationTransition = (global::Microsoft.UI.Xaml.ScalarTransition)value;
        }

        private static object GetScale(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).Scale;
        }

        /// <summary>
        /// A null value is ignored instead of resetting Scale, because there is no Vector3 to unbox
        /// from null.
        /// </summary>
        private static void SetScale(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            if (value != null) {
                ((global::Microsoft.UI.Xaml.UIElement)instance).Scale = (global::System.Numerics.Vector3)value;
            }
        }

        private static object GetScaleTransition(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).ScaleTransition;
        }

        /// <summary>
        /// Vector3Transition is a reference type, so a null value passes straight through the cast
        /// and clears the scale transition.
        /// </summary>
        private static void SetScaleTransition(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            ((global::Microsoft.UI.Xaml.UIElement)instance).ScaleTransition = (global::Microsoft.UI.Xaml.Vector3Transition)value;
        }

        private static object GetTransformMatrix(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).TransformMatrix;
        }

        /// <summary>
        /// Matrix4x4 is a struct; the guard skips null, and any non-null value must be a boxed
        /// Matrix4x4 or the unbox throws.
        /// </summary>
        private static void SetTransformMatrix(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            if (value != null) {
                ((global::Microsoft.UI.Xaml.UIElement)instance).TransformMatrix = (global::System.Numerics.Matrix4x4)value;
            }
        }

        private static object GetTranslationTransition(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).TranslationTransition;
        }

        /// <summary>
        /// Assigns whatever transition arrives, including null, without a guard.
        /// </summary>
        private static void SetTranslationTransition(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            ((global::Microsoft.UI.Xaml.UIElement)instance).TranslationTransition = (global::Microsoft.UI.Xaml.Vector3Transition)value;
        }

        /// <summary>
        /// DesiredSize has no setter registered, so this getter is its only accessor in the
        /// metadata.
        /// </summary>
        private static object GetDesiredSize(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).DesiredSize;
        }

        /// <summary>
        /// Returns the boxed Vector2 of the element's size; read-only like the other layout
        /// results.
        /// </summary>
        private static object GetActualSize(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).ActualSize;
        }

        /// <summary>
        /// Boxed Vector3 offset, exposed for reading only.
        /// </summary>
        private static object GetActualOffset(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).ActualOffset;
        }

        private static object GetTranslation(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).Translation;
        }

        /// <summary>
        /// Translation follows the struct rule: null is ignored and the value must be a boxed
        /// Vector3.
        /// </summary>
        private static void SetTranslation(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            if (value != null) {
                ((global::Microsoft.UI.Xaml.UIElement)instance).Translation = (global::System.Numerics.Vector3)value;
            }
        }

        /// <summary>
        /// RenderSize, like DesiredSize, is read through this getter only; no setter is registered
        /// for it.
        /// </summary>
        private static object GetRenderSize(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).RenderSize;
        }

        /// <summary>
        /// The IntPtr comes back boxed; no setter is registered, so binding cannot replace it.
        /// </summary>
        private static object GetHandle(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).Handle;
        }

        /// <summary>
        /// Registered read-only, so binding can reach the accelerator list but cannot assign a
        /// different list to the property.
        /// </summary>
        private static object GetKeyboardAccelerators(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).KeyboardAccelerators;
        }

        private static object GetXamlRoot(object instance, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            return ((global::Microsoft.UI.Xaml.UIElement)instance).XamlRoot;
        }

        /// <summary>
        /// XamlRoot is a class, so null is assigned through the cast rather than skipped.
        /// </summary>
        private static void SetXamlRoot(object instance, object value, global::Microsoft.UI.Xaml.DependencyPropertyValuePrecedences? precedence) {
            ((global::Microsoft.UI.Xaml.UIElement)instance).XamlRoot = (global::Microsoft.UI.Xaml.XamlRoot)value;
        }
    }
}
