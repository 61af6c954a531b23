/// <summary>
/// Marker for events sent to the current state of a StateMachine.
/// </summary>
public interface IStateMachineEvent
{
}
