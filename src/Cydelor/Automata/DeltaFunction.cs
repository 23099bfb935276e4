using System.Collections.Generic;
using Cydelor.Collections;

namespace Cydelor.Automata
{
	/// <summary>
	/// Maps a state and a letter to the set of next states; one pair may map to several states.
	/// </summary>
	public abstract class DeltaFunction<S, A>
	{
		protected readonly CrossTable<S, A, S> table;

		public ICollection<S> States { get; protected set; }
		public ICollection<A> Alphabet { get; protected set; }

		protected DeltaFunction(CrossTable<S, A, S> table)
		{
			this.table = table;
		}

		public abstract void Define(S state, A letter, S nextState);

		/// <summary>
		/// The next states of the pair; empty when the pair is not defined.
		/// </summary>
		public ICollection<S> GetNextStates(S state, A letter)
		{
			if (table.ContainsKey(state, letter) == false)
				return new S[0];

			return table[state, letter];
		}
	}
}
