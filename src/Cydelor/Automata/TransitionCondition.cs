/*
 * Flags for when a transition fires; Always combines Self and Different.
 */
using System;

namespace Cydelor.Automata
{
	[Flags]
	public enum TransitionCondition
	{
		Never,
		Self,
		Different = 1 << 1,
		Always = Self | Different,
	}
}
