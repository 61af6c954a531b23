/// <summary>
/// A state's contract: it holds a reference to its concrete StateMachine and receives enter,
/// update, exit and event calls.
/// </summary>
public interface IStateMachineState
{
	StateMachine StateMachine { get; set; }
	void OnEnter();
	void Update();
	void OnExit();
	void OnEvent( IStateMachineEvent evt );
}
