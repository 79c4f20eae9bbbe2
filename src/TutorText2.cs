/*
 * Hides canvas once Space, A and D have each been pressed, in any order and across separate
 * frames.
 */
using UnityEngine;

public class TutorText2 : MonoBehaviour
{
        public GameObject canvas;
        private bool spacePressed = false;
    private bool aPressed = false;
    private bool dPressed = false;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            spacePressed = true;
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            aPressed = true;
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            dPressed = true;
        }

        // Once all three flags are set, SetActive(false) and the log repeat on every following
        // frame.
        if (spacePressed && aPressed && dPressed)
        {
            Debug.Log("ярослав");
            canvas.SetActive(false);
        }
    }

}
