using System.Collections.Generic;

namespace Cydelor.Automata
{
	/// <summary>
	/// A machine over a delta function that keeps one cursor per current state, so a pair that maps
	/// to several next states leaves several cursors.
	/// </summary>
	public class StateMachine<S, A>
	{
		protected readonly DeltaFunction<S, A> deltaFunction;
		protected readonly ICollection<S> initialStates;

		/// <summary>
		/// With it, a cursor that has no transition for the letter stays where it is; without it,
		/// that cursor is dropped.
		/// </summary>
		public bool retainCursorOnDeadTransitions;

		public ICollection<S> Cursors { get; private set; }

		public StateMachine(DeltaFunction<S, A> deltaFunction, ICollection<S> initialStates)
		{
			this.deltaFunction = deltaFunction;
			this.initialStates = new List<S>(initialStates);
			Cursors = Distinct(initialStates);
		}

		public virtual void Reset()
		{
			Cursors = Distinct(initialStates);
		}

		/// <exception cref="UndefinedTransitionException">Thrown when no cursor has a transition for the letter; the cursors are then left as they were.</exception>
		public virtual void Step(A letter)
		{
			var next = new List<S>();
			bool isDefined = false;
			foreach (S cursor in Cursors)
			{
				ICollection<S> nextStates = deltaFunction.GetNextStates(cursor, letter);
				if (nextStates.Count == 0)
				{
					if (retainCursorOnDeadTransitions)
						AddDistinct(next, cursor);
					continue;
				}

				isDefined = true;
				foreach (S nextState in nextStates)
				{
					OnTransition(cursor, letter, nextState);
					AddDistinct(next, nextState);
				}
			}

			if (isDefined == false)
				throw new UndefinedTransitionException(string.Format("No transition from {0} on {1}", string.Join(", ", Cursors), letter));

			Cursors = next;
		}

		/// <summary>
		/// Called for each transition taken on a step, before the cursors move.
		/// </summary>
		protected virtual void OnTransition(S state, A letter, S nextState)
		{
		}

		private static List<S> Distinct(IEnumerable<S> states)
		{
			var list = new List<S>();
			foreach (S state in states)
				AddDistinct(list, state);
			return list;
		}

		private static void AddDistinct(List<S> list, S state)
		{
			if (list.Contains(state) == false)
				list.Add(state);
		}
	}
}
