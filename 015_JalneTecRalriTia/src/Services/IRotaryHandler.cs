/*
 * Contract for a rotary handler: two parameterless calls, TurnCCW and TurnCW, with no result.
 */
namespace JalneTec.RalriTia.Services;

public interface IRotaryHandler
{
	void TurnCCW();
	void TurnCW();
}
