/*
 * A finite-state machine whose states share one StateParams object. GoTo exits the current state,
 * makes the new one current and then enters it, so a state may go on to another from its Enter.
 */
using System;

namespace Tools.FiniteStateMachine
{
	public class FiniteStateMachine<T>
	{
		public T StateParams { get; private set; }

		public State<T> CurrentState { get; private set; }

		public FiniteStateMachine()
			: this(Activator.CreateInstance<T>())
		{
		}

		public FiniteStateMachine(T stateParams)
		{
			StateParams = stateParams;
		}

		public void GoTo<TState>() where TState : State<T>, new()
		{
			if (CurrentState != null)
			{
				CurrentState.Exit();
			}

			var state = new TState();
			state.Fsm = this;
			CurrentState = state;
			state.Enter();
		}

		/// <summary>
		/// The state that does nothing, where a machine ends.
		/// </summary>
		public class ZeroState : State<T>
		{
		}
	}

	public class State<T>
	{
		public FiniteStateMachine<T> Fsm { get; set; }

		public T StateParams
		{
			get { return Fsm.StateParams; }
		}

		public virtual void Enter()
		{
		}

		public virtual void Exit()
		{
		}

		public virtual void Update()
		{
		}

		public void GoTo<TState>() where TState : State<T>, new()
		{
			Fsm.GoTo<TState>();
		}
	}
}
