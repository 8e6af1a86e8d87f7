/*
 * Sets up the keyboard buttons and panel of the dialog's normal layout in code. Each Init method
 * stores its control in the matching member and names it. Each button gets a shared touch style
 * looked up from the app's resources. Most buttons are wired through a Command binding resolved by
 * path: letter and punctuation keys use AlphaCommand, and Enter and Clear use their own commands.
 * The two shift buttons and the layout switch use Click handlers instead of commands.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;

namespace JalneTec.RalriTia.Views;

public sealed partial class InputTextPage : ContentDialog
{
	private const string TouchButtonStyleKey = "TouchButtonAlpha";

	/// <summary>
	/// If the app has no resources or no entry under the key, the button keeps its current style;
	/// an entry that is not a Style makes the `as` cast yield null, which clears the style.
	/// </summary>
	private static void ApplyTouchButtonStyle(Button button)
	{
		if (Application.Current?.Resources != null
			&& Application.Current.Resources.TryGetValue(TouchButtonStyleKey, out var style))
		{
			button.Style = style as Style;
		}
	}

	private static void BindCommand(Button button, string commandPath)
	{
		// The binding has no Source, so the path is resolved against the button's DataContext,
		// typically inherited from the dialog.
		button.SetBinding(ButtonBase.CommandProperty, new Binding { Path = new PropertyPath(commandPath) });
	}

	private static void SetupAlphaButton(Button button)
	{
		BindCommand(button, "AlphaCommand");
		ApplyTouchButtonStyle(button);
	}

	private static void SetupNamedAlphaButton(Button button, string name)
	{
		button.Name = name;
		SetupAlphaButton(button);
	}

	private void InitButtonL(Button button)
	{
		ButtonL = button;
		SetupNamedAlphaButton(button, nameof(ButtonL));
	}

	private void InitButtonQuote(Button button)
	{
		ButtonQuote = button;
		SetupNamedAlphaButton(button, nameof(ButtonQuote));
	}

	private void InitEnterButton(Button button)
	{
		BindCommand(button, "EnterCommand");
		ApplyTouchButtonStyle(button);
	}

	/// <summary>
	/// Shift buttons get no command binding; both shift buttons attach the same ShiftButton_Click
	/// handler.
	/// </summary>
	private void InitShiftButton1(Button button)
	{
		button.Name = nameof(ShiftButton1);
		ShiftButton1 = button;
		ApplyTouchButtonStyle(button);
		button.Click += ShiftButton_Click;
	}

	private void InitButtonZ(Button button)
	{
		ButtonZ = button;
		SetupNamedAlphaButton(button, nameof(ButtonZ));
	}

	private void InitButtonX(Button button)
	{
		ButtonX = button;
		SetupNamedAlphaButton(button, nameof(ButtonX));
	}

	private void InitButtonC(Button button)
	{
		ButtonC = button;
		SetupNamedAlphaButton(button, nameof(ButtonC));
	}

	private void InitButtonV(Button button)
	{
		ButtonV = button;
		SetupNamedAlphaButton(button, nameof(ButtonV));
	}

	private void InitButtonB(Button button)
	{
		ButtonB = button;
		SetupNamedAlphaButton(button, nameof(ButtonB));
	}

	private void InitButtonN(Button button)
	{
		ButtonN = button;
		SetupNamedAlphaButton(button, nameof(ButtonN));
	}

	private void InitButtonM(Button button)
	{
		ButtonM = button;
		SetupNamedAlphaButton(button, nameof(ButtonM));
	}

	private void InitButtonComma(Button button)
	{
		ButtonComma = button;
		SetupNamedAlphaButton(button, nameof(ButtonComma));
	}

	private void InitButtonPeriod(Button button)
	{
		ButtonPeriod = button;
		SetupNamedAlphaButton(button, nameof(ButtonPeriod));
	}

	private void InitButtonSlash(Button button)
	{
		ButtonSlash = button;
		SetupNamedAlphaButton(button, nameof(ButtonSlash));
	}

	private void InitButtonExtra(Button button)
	{
		ButtonExtra = button;
		SetupNamedAlphaButton(button, nameof(ButtonExtra));
	}

	private void InitShiftButton2(Button button)
	{
		button.Name = nameof(ShiftButton2);
		ShiftButton2 = button;
		ApplyTouchButtonStyle(button);
		button.Click += ShiftButton_Click;
	}

	/// <summary>
	/// The layout switch is neither named nor stored in a member; it is only styled and given its
	/// Click handler.
	/// </summary>
	private void InitSwitchLayoutButton(Button button)
	{
		ApplyTouchButtonStyle(button);
		button.Click += SwitchLayoutButton_Click;
	}

	private void InitButtonSpace(Button button)
	{
		ButtonSpace = button;
		SetupNamedAlphaButton(button, nameof(ButtonSpace));
	}

	private void InitClearButton(Button button)
	{
		ApplyTouchButtonStyle(button);
		BindCommand(button, "ClearCommand");
	}

	private void InitNormalLayout(StackPanel panel)
	{
		panel.Name = nameof(NormalLayout);
		NormalLayout = panel;
		// Puts the panel in row index 1 of its parent; this only takes effect when that parent is
		// a Grid.
		Grid.SetRow(panel, 1);
	}

	/// <summary>
	/// Unlike the other alpha keys, this button is given no Name and is not stored in a member, so
	/// code can reach it only through the reference passed in.
	/// </summary>
	private void InitAlternateAlphaButton(Button button)
	{
		SetupAlphaButton(button);
	}
}
