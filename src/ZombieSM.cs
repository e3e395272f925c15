/*
 * When a zombie enters this animator state, it copies the current bleed damage from
 * BleedDamageManager. It then takes this state's bleed time and enraged speed and switches on its
 * light.
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class ZombieSM : StateMachineBehaviour
{
    [SerializeField] private ZombieAI enemy;
    [SerializeField] private int enragedSpeed;
    [SerializeField] private int _bleedTime;
    //OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        enemy = animator.GetComponent<ZombieAI>();
        enemy.bleedDamage = BleedDamageManager.instance.bleedDamage;
        enemy.bleedTime = _bleedTime;
        enemy.speed = enragedSpeed;
        enemy.GetComponent<Light2D>().enabled = true;
    }
}
