/*
 * Phases of a trigger interaction, with None as the default value.
 */
namespace Cydelor.TriggerSystem
{
	public enum TriggerPhase
	{
		None,
		Enter,
		Stay,
		Exit,
	}
}
