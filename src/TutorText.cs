/*
 * Hides canvas once E has been pressed; the latch keeps it hidden every frame afterward.
 */
using TMPro;
using UnityEngine;

public class tutorText : MonoBehaviour
{
    public GameObject canvas;
    private bool ePressed = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E))
        {
            ePressed = true;
        }

        if (ePressed)
        {canvas.SetActive(false);}
}
}
