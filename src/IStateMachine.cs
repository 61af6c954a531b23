/*
 * Contract for a state machine that runs through a MonoBehaviour. States are registered with
 * AddState or AddStates. Transit picks the next state by its type and passes zero to four typed
 * arguments. Execute, Terminate and IsStarted cover its run, and SendEvent passes events on.
 */
using UnityEngine;

public interface IStateMachine
{
	MonoBehaviour Behaviour 	{ get; }
	bool 		  IsStarted 	{ get; }
	
	void AddStates 	( params IStateMachineState[] states );
	void AddState 	( IStateMachineState state );
	void Transit< T > () 												where T : IStateMachineState;
	void Transit< T, P1 >( P1 p1 ) 										where T : IStateMachineState;
	void Transit< T, P1, P2 >( P1 p1, P2 p2 ) 							where T : IStateMachineState;
	void Transit< T, P1, P2, P3 >( P1 p1, P2 p2, P3 p3 ) 				where T : IStateMachineState;
	void Transit< T, P1, P2, P3, P4 >( P1 p1, P2 p2, P3 p3, P4 p4 ) 	where T : IStateMachineState;
	void Execute();
	void Terminate();
	
	void SendEvent( IStateMachineEvent evt );
}
