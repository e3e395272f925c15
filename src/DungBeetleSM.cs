using UnityEngine;

/// <summary>
/// Puts the beetle into a harmless limp: slower, no damage, no attack reach.
/// </summary>
public class DungBeetleSM : StateMachineBehaviour
{
    [SerializeField]
    private DungBeetleAI beetle;
    
    [SerializeField]
    private float limpSpeed;

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        beetle = animator.GetComponent<DungBeetleAI>();
        beetle.speed = limpSpeed;
        beetle.attackDamage = 0;
        beetle.atkRange = 0;
    }
}
