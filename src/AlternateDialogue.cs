using UnityEngine;

public class AlternateDialogue : MonoBehaviour
{
    public GameObject alternateBossSprite;

    public GameObject exit;
    void Update()
    {
        if(GameManager.instance != null && GameManager.instance.hasFruitThing)
        {
            if(Input.GetKeyDown(KeyCode.I))
            {
                Instantiate(alternateBossSprite, transform.position, Quaternion.identity);

                exit.SetActive(true);

                // Destroyed last so the swap happens once and the key is not read again.
                Destroy(gameObject);
            }
        }
    }
}
