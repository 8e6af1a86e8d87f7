/*
 * Holds exactly one PanelPrimaryKey.LiteralObject as a one-element inline array.
 */
using System.Runtime.CompilerServices;

namespace JalneTec.RalriTia.Panels.State;

[InlineArray(Length)]
public struct SPKLobj
{
	public const int Length = 1;

	private PanelPrimaryKey.LiteralObject _element0;
}
