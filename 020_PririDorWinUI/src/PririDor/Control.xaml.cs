using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace PririDor
{
[global::Microsoft.UI.Xaml.Data.Bindable]
public sealed partial class Control : global::Microsoft.UI.Xaml.Controls.Control
{
}
}
