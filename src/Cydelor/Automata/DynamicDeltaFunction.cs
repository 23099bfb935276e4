using System;
using System.Collections.Generic;
using Cydelor.Collections;

namespace Cydelor.Automata
{
	/// <summary>
	/// Represents a delta function with the flexibility of adding states and
	/// alphabetic letters at programtime.
	/// </summary>
	public class DynamicDeltaFunction<S, A> : DeltaFunction<S, A>
	{
		public DynamicDeltaFunction() : base(new CrossTable<S, A, S>())
		{
			States = new LinkedList<S>();
			Alphabet = new LinkedList<A>();
		}

		/// <summary>
		/// Copies both collections and pre-creates one empty table row per state.
		/// </summary>
		public DynamicDeltaFunction(ICollection<S> states, ICollection<A> alphabet) : base(new CrossTable<S, A, S>(states, alphabet))
		{
			States = new LinkedList<S>(states);
			Alphabet = new LinkedList<A>(alphabet);
		}

		/// <summary>
		/// Adds a new state S to the dynamic function if it does not exist yet.
		/// </summary>
		/// <param name="state">Name of the state</param>
		public void AddState(S state)
		{
			// Linear search, since States is a linked list; duplicates are ignored.
			if (States.Contains(state))
				return;

			States.Add(state);
		}

		/// <summary>
		/// Adds a new letter A to the dynamic function if it does not exist yet.
		/// </summary>
		/// <param name="letter">The letter</param>
		public void AddLetter(A letter)
		{
			if (Alphabet.Contains(letter))
				return;

			Alphabet.Add(letter);
		}

		/// <summary>
		/// Defines the next state by current state and a letter.
		/// </summary>
		/// <param name="state">First input.</param>
		/// <param name="letter">Second input.</param>
		/// <param name="nextState">The resulting output.</param>
		/// <exception cref="Exception">Thrown when the mapping is already defined.</exception>
		public override void Define(S state, A letter, S nextState)
		{
			// Unknown states and letters are registered implicitly, so AddState and AddLetter are
			// optional before Define.
			if (States.Contains(state) == false)
				States.Add(state);

			if (Alphabet.Contains(letter) == false)
				Alphabet.Add(letter);

			if (States.Contains(nextState) == false)
				States.Add(nextState);

			// Only an identical triple throws; a different nextState for the same pair is stored
			// alongside.
			if (table.ContainsFull(state, letter, nextState))
				throw new Exception(string.Format("The mapping ({0}, {1}) to {2} is already defined", state, letter, nextState));

			this.table.Add(state, letter, nextState);
		}
	}
}
