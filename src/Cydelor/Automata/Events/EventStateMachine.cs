using System;
using System.Collections.Generic;
using Cydelor.Collections;

namespace Cydelor.Automata.Events
{
	/// <summary>
	/// A state machine that runs actions on entering and leaving states, and on the transitions
	/// that a letter takes into or out of a state.
	/// </summary>
	public class EventStateMachine<S, A> : StateMachine<S, A>
	{
		public bool invokeEnterActionsOnReset;
		public bool invokeExitActionsOnReset;

		private readonly MultiDictionary<S, ActionInfo> stateEnterActions = new MultiDictionary<S, ActionInfo>();
		private readonly MultiDictionary<S, ActionInfo> stateExitActions = new MultiDictionary<S, ActionInfo>();
		private readonly CrossTable<S, A, ActionInfo> transitionEnterActions = new CrossTable<S, A, ActionInfo>();
		private readonly CrossTable<S, A, ActionInfo> transitionExitActions = new CrossTable<S, A, ActionInfo>();
		private readonly HashSet<(object, int)> invokedThisStep = new HashSet<(object, int)>();

		public EventStateMachine(DeltaFunction<S, A> deltaFunction, ICollection<S> initialStates) : base(deltaFunction, initialStates)
		{
		}

		/// <summary>
		/// Runs the action on entering (Enter) or leaving (Exit) the state.
		/// </summary>
		public void AddStateAction(S state, Action action, TransitionDirection direction)
		{
			if ((direction & TransitionDirection.Enter) != 0)
				stateEnterActions.Add(state, new ActionInfo(action, false));
			if ((direction & TransitionDirection.Exit) != 0)
				stateExitActions.Add(state, new ActionInfo(action, false));
		}

		/// <summary>
		/// Runs the action when the state is left on the letter (Exit) or entered on it (Enter).
		/// </summary>
		public void AddTransitionAction(S state, A letter, Action action, TransitionDirection direction)
		{
			if ((direction & TransitionDirection.Enter) != 0)
				transitionEnterActions.Add(state, letter, new ActionInfo(action, false));
			if ((direction & TransitionDirection.Exit) != 0)
				transitionExitActions.Add(state, letter, new ActionInfo(action, false));
		}

		public override void Step(A letter)
		{
			invokedThisStep.Clear();
			base.Step(letter);
		}

		public override void Reset()
		{
			invokedThisStep.Clear();
			if (invokeExitActionsOnReset)
			{
				foreach (S cursor in Cursors)
					Invoke(stateExitActions, cursor);
			}

			base.Reset();

			if (invokeEnterActionsOnReset)
			{
				foreach (S cursor in Cursors)
					Invoke(stateEnterActions, cursor);
			}
		}

		/// <summary>
		/// The old state's exit actions, the transition's exit actions, the transition's enter
		/// actions, then the new state's enter actions.
		/// </summary>
		protected override void OnTransition(S state, A letter, S nextState)
		{
			Invoke(stateExitActions, state);
			Invoke(transitionExitActions, state, letter);
			Invoke(transitionEnterActions, nextState, letter);
			Invoke(stateEnterActions, nextState);
		}

		private void Invoke(MultiDictionary<S, ActionInfo> actions, S state)
		{
			if (actions.ContainsKey(state))
				Invoke(actions[state]);
		}

		private void Invoke(CrossTable<S, A, ActionInfo> actions, S state, A letter)
		{
			if (actions.ContainsKey(state, letter))
				Invoke(actions[state, letter]);
		}

		/// <summary>
		/// An action that several cursors reach runs once a step unless it allows more.
		/// </summary>
		private void Invoke(ICollection<ActionInfo> actions)
		{
			int index = 0;
			foreach (ActionInfo info in new List<ActionInfo>(actions))
			{
				if (invokedThisStep.Add((actions, index++)) || info.allowMultipleInvocations)
					info.action();
			}
		}
	}
}
