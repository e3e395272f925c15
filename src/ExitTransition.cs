/*
 * When an object carrying PlayerMovement enters this trigger, the level changer fades to the next
 * level, provided one exists.
 */
using UnityEngine;

public class ExitTransition : MonoBehaviour
{
   void OnTriggerEnter2D(Collider2D other) 
   {
        PlayerMovement _player = other.GetComponent<PlayerMovement>();
        if(_player != null)
        {
           if(LevelChanger.instance != null)
           { 
                LevelChanger.instance.FadeToNextLevel();
           }
        }
   }
}
