/*
 * A pickup: when a Player-tagged collider carrying a Hero enters, it calls GetDisk on that Hero
 * and destroys this object.
 */
using UnityEngine;

public class Disk : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Hero player = collision.GetComponent<Hero>();

            if (player != null)
            {
                player.GetDisk();
                Destroy(gameObject);
                Debug.Log("Player picked up the disk!");
            }
        }
    }
}
