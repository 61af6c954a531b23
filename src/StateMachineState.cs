using UnityEngine;

/// <summary>
/// State machine state
/// </summary>
public abstract class StateMachineState: IStateMachineState
{
	/// <summary>
	/// This state machine
	/// </summary>
	public StateMachine StateMachine { get; set; }

	/// <summary>
	/// Constructor
	/// </summary>
	protected StateMachineState()
	{

	}
		
	/// <summary>
	/// connected to OnEnter event
	/// </summary>
	public virtual void OnEnter()
	{
		// Overrides that skip base only lose this log line; the machine does not rely on it.
		Debug.Log("StateMachineState.OnEnter: " + GetType());
	}
		
	/// <summary>
	/// connected to OnEvent event
	/// </summary>
	public virtual void OnEvent(IStateMachineEvent evt)
	{
	}
		
	/// <summary>
	/// connected to OnExit event
	/// </summary>
	public virtual void OnExit()
	{
		// Called before every transition and on Terminate.
		Debug.Log("StateMachineState.OnExit: " + GetType());
	}

	/// <summary>
	/// connected to Update event
	/// </summary>
	public virtual void Update()
	{
			
	}
}
