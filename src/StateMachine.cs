using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// StateMachine
/// </summary>
public class StateMachine: IStateMachine
{
	/// <summary>
	/// MonoBehaviour for routine execute
	/// </summary>
	public MonoBehaviour Behaviour { get; private set; }
		
	/// <summary>
	/// Is statemachine started
	/// </summary>
	public bool IsStarted
	{
		get { return _isStarted; }
	}
		
	/// <summary>
	/// Current state
	/// </summary>
	public IStateMachineState CurrentState
	{
		get { return _currentState;}
	}
		
	/// <summary>
	/// Constructor
	/// </summary>
	public StateMachine(MonoBehaviour behaviour)
	{
		Behaviour = behaviour;
	}
		
	/// <summary>
	/// Constructor
	/// </summary>
	public StateMachine(MonoBehaviour behaviour, IStateMachineState[] states)
	{
		Behaviour = behaviour;
		for(int i=0; i<states.Length; i++)
			AddState(states[i]);
	}
		
	/// <summary>
	/// Add states
	/// </summary>
	public void AddStates(params IStateMachineState[] states)
	{
		for(int i=0; i<states.Length; i++)
			AddState(states[i]);
	}
		
	/// <summary>
	/// Add one state
	/// </summary>
	public void AddState(IStateMachineState state)
	{
		// Adding states is refused once started, so the state table is fixed while transitions
		// run.
		if(_isStarted)
		{
			throw new Exception(
				"Cant't to add state when StateMachine was started");
		}
			
		IStateMachineState find = null;
		_states.TryGetValue(state.GetType(), out find);
		if(find != null)
		{
			// A second state of the same type replaces the first; states are keyed by their
			// concrete type, so only one per type can exist.
			_states[state.GetType()] = state;
		}
		else
		{
			// The first state ever added becomes the initial state; replacing it later keeps the
			// same type as the start.
			if(_states.Count == 0)
				_initialStateId = state.GetType();

			_states.Add(state.GetType(), state);
		}
			
		// Each added state gets a back-reference so it can call Transit itself.
		state.StateMachine = this;
	}
		
	/// <summary>
	/// Execute
	/// </summary>
	public void Execute()
	{
		// Calling Execute twice does not start a second loop coroutine.
		if(_isStarted)
			return;
		
		// Start enters the initial state synchronously, before the first loop tick.
		Start();
		_loopRoutine = LoopAsync();
		Behaviour.StartCoroutine(_loopRoutine);
	}

	/// <summary>
	/// Terminate
	/// </summary>
	public void Terminate()
	{
		// Cleared first so a running LoopAsync stops even if the coroutine cannot be stopped.
		_isStarted = false;
		if(_loopRoutine != null)
		{
			// Behaviour may already be destroyed when terminating during teardown.
			if(Behaviour != null)
				Behaviour.StopCoroutine(_loopRoutine);
			_loopRoutine = null;
		}
			
		// The current state gets OnExit on terminate, just as on a transition.
		if(_currentState != null)
			_currentState.OnExit();
		
		_currentState = null;
	}

	/// <summary>
	/// Transit the specified state.
	/// Transit with no parameters
	/// </summary>
	public void Transit<T>() where T : IStateMachineState
	{
		Transit(typeof(T), new Type[] {}, new object[] {});
	}
	
	/// <summary>
	/// Transit the specified state.
	/// Transit with one parameter
	/// </summary>
	public void Transit<T, P1>(P1 p1)  where T : IStateMachineState
	{
		Transit(typeof(T), new Type[] {typeof(P1)}, new object[] {p1});
	}
	
	/// <summary>
	///  Transit the specified state.
	/// Transit with two parameters
	/// </summary>
	public void Transit<T, P1, P2>(P1 p1, P2 p2)  where T : IStateMachineState
	{
		Transit(typeof(T), new Type[] {typeof(P1),typeof(P2)}, new object[] {p1,p2});
	}

	/// <summary>
	/// Transit the specified with three parameters.
	/// </summary>
	public void Transit<T, P1, P2, P3>(P1 p1, P2 p2, P3 p3) where T : IStateMachineState
	{
		Transit(typeof(T), new Type[] {typeof(P1),typeof(P2),typeof(P3)}, new object[] {p1,p2,p3});
	}
	
	/// <summary>
	///  Transit the specified with four parameters.
	/// </summary>
	public void Transit<T, P1, P2, P3, P4>(P1 p1, P2 p2, P3 p3, P4 p4)  where T : IStateMachineState
	{
		Transit(typeof(T), new Type[] {typeof(P1),typeof(P2),typeof(P3),typeof(P4)}, new object[] {p1,p2,p3,p4});
	}

	/// <summary>
	/// Private implementation of the Transit
	/// </summary>
	private void Transit(Type stateType, Type[] paramTypes, object[] param)
	{
		// The old state always exits before the new one is looked up; an unregistered type then
		// throws from the dictionary with the old state exited but still current.
		if(_currentState != null)
			_currentState.OnExit();

		_currentState = _states[stateType];
			

		if(paramTypes.Length == 0)
		{
			_currentState.OnEnter();
		}
		else
		{
			// The OnEnter overload is picked by the exact generic argument types, not the runtime
			// types, so Transit<S, object>(x) only matches OnEnter(object).
			MethodInfo method = _currentState.GetType().GetMethod(
				"OnEnter", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.ExactBinding, null, 
				paramTypes, null);
					
			if(method!=null)
			{
				// Exceptions thrown inside OnEnter arrive wrapped in TargetInvocationException.
				method.Invoke(_currentState, param);
			}
			else
				throw new Exception(string.Format("StateMachine state '{0}' doesn't contain method OnEnter with specific parameters", _currentState.GetType().Name));
		}
	}
	/// <summary>
	/// Updates the current state, starting the machine if needed
	/// </summary>
	private void Update()
	{
		// Update and SendEvent both lazily start the machine, entering the initial state on first
		// use.
		if(!_isStarted)
			Start();
			
		if(_currentState != null)
			_currentState.Update();
	}
		
	/// <summary>
	/// Loop coroutine
	/// </summary>
	IEnumerator LoopAsync()
	{
		// The loop runs once per frame until Terminate clears _isStarted.
		while(_isStarted)
		{
			if(_currentState != null)
				_currentState.Update();
			yield return null;
		}
	}
		
	/// <summary>
	/// Sends the event to current state
	/// </summary>
	public void SendEvent(IStateMachineEvent evt)
	{
		if(!_isStarted)
			Start();
			
		if(_currentState != null)
			_currentState.OnEvent(evt);
	}

	/// <summary>
	/// Start transit to initial state
	/// </summary>
	private void Start()
	{
		if(_isStarted)
			return;

		_isStarted = true;
		// Needs at least one added state; with none, _initialStateId is null and the lookup
		// throws.
		Transit(_initialStateId, new Type[] {}, new object[] {});
	}

	private IStateMachineState _currentState;
	private Type _initialStateId;
	private Dictionary<Type, IStateMachineState> _states = 
		new Dictionary<Type, IStateMachineState>();
	private bool _isStarted;
	private IEnumerator _loopRoutine;
}
