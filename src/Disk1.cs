/*
 * Shows Text while a Player-tagged collider is inside this trigger and hides it on exit; Text must
 * be assigned.
 */
using UnityEngine;

public class Disk1 : MonoBehaviour
{
    public GameObject Text;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Text.SetActive(true);

        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            Text.SetActive(false);

        }
    }
}
