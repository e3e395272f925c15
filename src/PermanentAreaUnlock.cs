/*
 * Base for area unlock actions; Action does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class PermanentAreaUnlock : MonoBehaviour
{
   public virtual void Action()
    {

    }
}
