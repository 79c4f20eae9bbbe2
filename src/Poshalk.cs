/*
 * When a Player-tagged object enters the trigger, both assigned objects are activated; nothing
 * here turns them off again.
 */
using UnityEngine;

public class Poshalk : MonoBehaviour
{
    public GameObject image;
    public GameObject Blocks;

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            image.SetActive(true);
            Blocks.SetActive(true);
        }
    }
}
