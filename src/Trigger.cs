/*
 * Swaps visible UI when the player enters this trigger: canvas is shown and canvas2 is hidden.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
    private DropdownLanguage dropdownLanguage;

    public GameObject canvas;
    public GameObject canvas2;
    public float typingSpeed = 0.05f;

    

    private void Start()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Colliders without the Player tag change nothing.
        if(collision.CompareTag("Player"))
        {
            
            Debug.Log("сюрюп");
            canvas.SetActive(true);
            canvas2.SetActive(false);
        }

    }
}
