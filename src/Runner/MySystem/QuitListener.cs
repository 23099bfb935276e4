/*
 * Asks for confirmation before leaving for the main menu, using a three-state machine driven by
 * taps and the Cancel button. A first tap or Esc shows the matching prompt and starts an expiry
 * timer. Repeating the same input fades out and goes to the main menu, the other input switches
 * the prompt and restarts the timer, and expiry returns to idle. Initialize must run before Update
 * steps the machine.
 */
using Cydelor.Automata;
using Cydelor.Automata.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Runner.MySystem
{
	public class QuitListener : MonoBehaviour
	{
		public Text confirmText;
		public float confirmDuration;
		public Camera systemCamera;
		public QuitState[] states;

		private StateMachine<QuitState, QuitAction> machine;

		public void Initialize()
		{
			// The prompt is shown by enabling this camera, so it starts hidden.
			systemCamera.enabled = false;

			DynamicDeltaFunction<QuitState, QuitAction> deltaFunction = new DynamicDeltaFunction<QuitState, QuitAction>();
			deltaFunction.Define(QuitState.Idling, QuitAction.Tap, QuitState.ConfirmingTap);
			deltaFunction.Define(QuitState.Idling, QuitAction.Esc, QuitState.ConfirmingEsc);
			deltaFunction.Define(QuitState.ConfirmingTap, QuitAction.Tap, QuitState.Idling);
			deltaFunction.Define(QuitState.ConfirmingTap, QuitAction.Cancel, QuitState.Idling);
			deltaFunction.Define(QuitState.ConfirmingTap, QuitAction.Esc, QuitState.ConfirmingEsc);
			deltaFunction.Define(QuitState.ConfirmingEsc, QuitAction.Tap, QuitState.ConfirmingTap);
			deltaFunction.Define(QuitState.ConfirmingEsc, QuitAction.Cancel, QuitState.Idling);
			deltaFunction.Define(QuitState.ConfirmingEsc, QuitAction.Esc, QuitState.Idling);

			// The initial state is the default QuitState value held in the one-element array.
			EventStateMachine<QuitState, QuitAction> eventMachine = new EventStateMachine<QuitState, QuitAction>(deltaFunction, new QuitState[1]);
			eventMachine.retainCursorOnDeadTransitions = false;
			eventMachine.invokeEnterActionsOnReset = true;
			eventMachine.invokeExitActionsOnReset = false;

			eventMachine.AddStateAction(QuitState.Idling, HideConfirmMessage, TransitionDirection.Enter);
			eventMachine.AddStateAction(QuitState.ConfirmingTap, ShowConfirmMessageTap, TransitionDirection.Enter);
			eventMachine.AddStateAction(QuitState.ConfirmingTap, StartExpire, TransitionDirection.Enter);
			// Only the two repeated-input transitions, Tap from ConfirmingTap and Esc from
			// ConfirmingEsc, lead to the main menu.
			eventMachine.AddTransitionAction(QuitState.ConfirmingTap, QuitAction.Tap, TryReturnToMenu, TransitionDirection.Exit);
			eventMachine.AddStateAction(QuitState.ConfirmingEsc, ShowConfirmMessageEsc, TransitionDirection.Enter);
			eventMachine.AddStateAction(QuitState.ConfirmingEsc, StartExpire, TransitionDirection.Enter);
			eventMachine.AddTransitionAction(QuitState.ConfirmingEsc, QuitAction.Esc, TryReturnToMenu, TransitionDirection.Exit);

			machine = eventMachine;
		}

		protected virtual void Update()
		{
			// Esc pressed
			if (Input.GetButtonDown("Cancel"))
			{
				// The Cancel button maps to the Esc action; returning here ignores any touches in
				// the same frame.
				machine.Step(QuitAction.Esc);
				return;
			}

			// No touch
			if (Input.touchCount == 0)
			{
				return;
			}

			// Touch began
			foreach (var touch in Input.touches)
			{
				// Steps at most one Tap per frame, however many touches begin.
				if (touch.phase == TouchPhase.Began)
				{
					machine.Step(QuitAction.Tap);
					break;
				}
			}
		}

		private void TryReturnToMenu()
		{
			// Cancels the pending Expire so the machine cannot reset during the fade.
			StopAllCoroutines();
			CancelInvoke();

			StartCoroutine(FadeThenQuit());
		}

		private void StartExpire()
		{
			// Cancelling first means that switching prompts restarts the full confirmDuration
			// instead of keeping the earlier timer.
			CancelInvoke();
			Invoke("Expire", confirmDuration);
		}

		private void ShowConfirmMessageTap()
		{
			confirmText.text = "Tap anywhere to quit";
			systemCamera.enabled = true;
		}

		private void ShowConfirmMessageEsc()
		{
			confirmText.text = "Press again to quit";
			systemCamera.enabled = true;
		}

		private void HideConfirmMessage()
		{
			systemCamera.enabled = false;
		}

		private System.Collections.IEnumerator FadeThenQuit()
		{
			// Disabling this component stops Update, so no further input steps the machine while
			// fading. TransitionToMainMenu throws if the main menu is already the active scene.
			this.enabled = false;
			yield return Global.mainPlayer.cameraTinter.FadeIn(1.0f, true);
			Global.bootstrapDriver.GoToMainMenu();
		}

		private void Expire()
		{
			machine.Step(QuitAction.Cancel);
		}
	}
}
