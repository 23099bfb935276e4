using System;

namespace Cydelor.Automata
{
	/// <summary>
	/// Thrown by a step on which no cursor had a transition for the letter.
	/// </summary>
	public class UndefinedTransitionException : Exception
	{
		public UndefinedTransitionException(string message) : base(message)
		{
		}
	}
}
