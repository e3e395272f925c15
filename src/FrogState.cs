/*
 * On entering its animator state, resets the FrogMonkAI's scale to 1 and applies the serialized
 * damage and speed, so each state can carry its own values.
 */
using UnityEngine;

public class FrogState : StateMachineBehaviour
{
    [SerializeField] int newDamageValue;
    [SerializeField] float newSpeed;
    [SerializeField] FrogMonkAI enemy;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy = animator.GetComponent<FrogMonkAI>();
        enemy.transform.localScale = new Vector3(1, 1, 1);
        enemy.attackDamage = newDamageValue;
        enemy.speed = newSpeed;
    }
}
