/*
 * A button that shows the hand cursor while the pointer is over it.
 */
using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Controls;

namespace JalneTec.RalriTia.Controls;

public class LinkButton : Button
{
	public LinkButton()
		{
			ProtectedCursor = InputSystemCursor.Create(InputSystemCursorShape.Hand);
		}
}
