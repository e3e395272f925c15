/*
 * An empty component with no fields or behaviour of its own.
 */
using UnityEngine;
using TMPro; 

public class HUDTextManager : MonoBehaviour
{
}
