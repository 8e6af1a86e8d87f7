/*
 * A button that also executes a second command when it is right-tapped.
 */
using System.Windows.Input;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace JalneTec.RalriTia.Controls;

public class ButtonSecondary : Button
{
	protected override void OnRightTapped(RightTappedRoutedEventArgs e)
	{
		base.OnRightTapped(e);
		// Runs after the base handling, with a null parameter; skipped when no command is set.
		SecondaryCommand?.Execute(null);
	}
	public System.Windows.Input.ICommand? SecondaryCommand { get; set; }
}
