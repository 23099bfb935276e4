/*
 * Bit flags for entering and exiting, which can be combined into both.
 */
using System;

namespace Cydelor.Automata
{
	[Flags]
	public enum TransitionDirection
	{
		Enter = 1 << 0,
		Exit = 1 << 1,
	}
}
