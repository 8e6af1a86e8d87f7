/*
 * Wires up the buttons of this dialog's on-screen letter keyboard. Each Setup method keeps its
 * button in a matching field, gives it the shared key style from the application resources, and
 * binds its Command to a named command on the button's DataContext. All numbered keys share one
 * AlphaCommand. The clear key goes to ClearCommand, and the delete key binds to both DeleteCommand
 * and ClearCommand. A field stays null until its Setup method has been called with a button.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using JalneTec.RalriTia.Controls;

namespace JalneTec.RalriTia.Views;

public sealed partial class InputTextPage : ContentDialog
{
    /// <summary>
    /// Key into Application.Current.Resources used by every key here, so renaming that style
    /// resource means changing this value too.
    /// </summary>
    private const string KeyButtonStyle = "TouchButtonAlpha";

    /// <summary>
    /// Each field is assigned only inside its Setup method and is null before that call.
    /// </summary>
    private Button _keyButton42;
    private Button _keyButton43;
    private Button _keyButton44;
    private Button _keyButton45;
    private Button _keyButton46;
    private Button _keyButton47;
    private Button _keyButton48;
    private Button _clearButton;
    private Button _keyButton50;
    private Button _keyButton51;
    private Button _keyButton52;
    private Button _keyButton53;
    private Button _keyButton54;
    private Button _keyButton55;
    private Button _keyButton56;
    private Button _keyButton57;
    private Button _keyButton58;
    private Button _keyButton59;
    private ButtonSecondary _deleteButton;
    private Button _keyButton61;
    private Button _keyButton62;
    private Button _keyButton63;
    private Button _keyButton64;
    private Button _keyButton65;
    private Button _keyButton66;
    private Button _keyButton67;

    /// <summary>
    /// The Binding has no Source, so the path is resolved against the button's DataContext. If that
    /// object has no such property, the button simply ends up without a command.
    /// </summary>
    private static void BindKeyCommand(FrameworkElement button, string commandPath)
    {
        button.SetBinding(ButtonBase.CommandProperty, new Binding { Path = new PropertyPath(commandPath) });
    }

    /// <summary>
    /// The cast to Style means a resource stored under this key with another type throws
    /// InvalidCastException here.
    /// </summary>
    private static void ApplyKeyStyle(FrameworkElement button)
    {
        button.Style = (Style)Application.Current.Resources[KeyButtonStyle];
    }

    /// <summary>
    /// Every numbered key goes through this method and binds to the same AlphaCommand path, so the
    /// binding alone does not tell one key from another.
    /// </summary>
    private static void SetupAlphaKey(Button button)
    {
        BindKeyCommand(button, "AlphaCommand");
        ApplyKeyStyle(button);
    }

    private void SetupKeyButton42(Button button)
    {
        _keyButton42 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton43(Button button)
    {
        _keyButton43 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton44(Button button)
    {
        _keyButton44 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton45(Button button)
    {
        _keyButton45 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton46(Button button)
    {
        _keyButton46 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton47(Button button)
    {
        _keyButton47 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton48(Button button)
    {
        _keyButton48 = button;
        SetupAlphaKey(button);
    }

    /// <summary>
    /// Uses the same style as the letter keys but binds to ClearCommand instead of AlphaCommand.
    /// </summary>
    private void SetupClearButton(Button button)
    {
        _clearButton = button;
        ApplyKeyStyle(button);
        BindKeyCommand(button, "ClearCommand");
    }

    private void SetupKeyButton50(Button button)
    {
        _keyButton50 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton51(Button button)
    {
        _keyButton51 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton52(Button button)
    {
        _keyButton52 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton53(Button button)
    {
        _keyButton53 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton54(Button button)
    {
        _keyButton54 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton55(Button button)
    {
        _keyButton55 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton56(Button button)
    {
        _keyButton56 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton57(Button button)
    {
        _keyButton57 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton58(Button button)
    {
        _keyButton58 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton59(Button button)
    {
        _keyButton59 = button;
        SetupAlphaKey(button);
    }

    /// <summary>
    /// Takes a ButtonSecondary rather than a Button because it also binds that type's
    /// SecondaryCommandProperty. ClearCommand is therefore reachable from both this button and the
    /// clear key.
    /// </summary>
    private void SetupDeleteButton(ButtonSecondary button)
    {
        _deleteButton = button;
        BindKeyCommand(button, "DeleteCommand");
        ApplyKeyStyle(button);
        // This second binding resolves against the same DataContext as the Command binding above.
        button.SetBinding(ButtonSecondary.SecondaryCommandProperty, new Binding { Path = new PropertyPath("ClearCommand") });
    }

    private void SetupKeyButton61(Button button)
    {
        _keyButton61 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton62(Button button)
    {
        _keyButton62 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton63(Button button)
    {
        _keyButton63 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton64(Button button)
    {
        _keyButton64 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton65(Button button)
    {
        _keyButton65 = button;
        SetupAlphaKey(button);
    }

    private void SetupKeyButton66(Button button)
    {
        _keyButton66 = button;
        SetupAlphaKey(button);
    }

    /// <summary>
    /// Same pattern as the other numbered keys: store the button, then bind AlphaCommand and apply
    /// the shared style.
    /// </summary>
    private void SetupKeyButton67(Button button)
    {
        _keyButton67 = button;
        SetupAlphaKey(button);
    }
}
