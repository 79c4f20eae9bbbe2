/*
 * Shows the assigned Text object while a collider tagged Player is inside this trigger and hides
 * it when that collider leaves.
 */
using UnityEngine;

public class BearGolo : MonoBehaviour
{
    [SerializeField] private GameObject Text;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Text.SetActive(true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            Text.SetActive(false);
        }
    }
}
