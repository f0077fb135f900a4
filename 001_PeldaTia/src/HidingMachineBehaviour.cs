using UnityEngine;

/// <summary>
/// Animator state behaviour: on entering the state it asks the HiderInTime on the object named
/// meshName to hide after t seconds, and on exit it calls restore.
/// </summary>
public class HidingMachineBehaviour : StateMachineBehaviour
{
    [SerializeField] float t;
    [SerializeField] string meshName;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("OnStateEnter");
        // GameObject.Find returns only an active object with this exact name, and that object
        // needs a HiderInTime component.
        GameObject g = GameObject.Find(meshName);
        g.GetComponent<HiderInTime>().hide(t);
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("OnStateExit");
        GameObject g = GameObject.Find(meshName);
        g.GetComponent<HiderInTime>().restore();
    }
}
