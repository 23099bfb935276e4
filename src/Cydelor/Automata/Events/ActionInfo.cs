/*
 * Pairs an action with a flag saying whether it may be invoked more than once.
 */
using System;

namespace Cydelor.Automata.Events
{
	struct ActionInfo
	{
		public readonly Action action;
		public readonly bool allowMultipleInvocations;

		public ActionInfo(Action action, bool allowMultipleInvocations)
		{
			this.action = action;
			this.allowMultipleInvocations = allowMultipleInvocations;
		}
	}
}
