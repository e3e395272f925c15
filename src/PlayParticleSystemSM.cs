/*
 * State behaviour that fetches the ParticleSystem on the animator's object when the state is
 * entered. While the state runs, it replays the system every startWaitTime seconds. Nothing plays
 * if that object has no ParticleSystem.
 */
using UnityEngine;

public class PlayParticleSystemSM : StateMachineBehaviour
{
    [SerializeField]
    private ParticleSystem particleSystem;

    [SerializeField]
    private float startWaitTime = 0.25f;
    /// <summary>
    /// Starts at 0 and is not reset on entry, so the first entry plays at once and later entries
    /// continue the leftover countdown.
    /// </summary>
    private float waitTime;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        particleSystem = animator.GetComponent<ParticleSystem>();

    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(particleSystem != null)
        {
            if(waitTime <= 0)
            {
                // With 0.25 this plays about four times a second.
                particleSystem.Play();
                waitTime = startWaitTime;
            }
            else
            {
                waitTime -= Time.deltaTime;
            }
           
            
        }
    }

}
