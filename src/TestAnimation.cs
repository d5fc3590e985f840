using UnityEngine;

public class TestAnimation : StateMachineBehaviour
{
    
	// OnStateMachineEnter is called when entering a statemachine via its Entry Node
	public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash){
        Debug.Log("OnStateMachineEnter");
    }

    // OnStateMachineExit is called when exiting a statemachine via its Exit Node
    public override void OnStateMachineExit(Animator animator, int stateMachinePathHash){
        Debug.Log("OnStateMachineExit");
    }
}
