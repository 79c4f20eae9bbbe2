/*
 * ExitFunction quits the built player; the editor ignores Application.Quit.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
    public void ExitFunction()
    {
        Application.Quit();
    }
}
