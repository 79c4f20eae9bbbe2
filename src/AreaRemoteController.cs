/*
 * Drives a remote-control mode. While the remote is flagged active, F swaps this object for the
 * terminal puzzle and Escape closes the remote through the Hero found at start. OpenTerminal hides
 * this object, which stops its Update until ReturnToRemote shows it again and restores the flag.
 */
using UnityEngine;

public class AreaRemoteController : MonoBehaviour
{
    [Header("Terminal System")]
    public GameObject terminalUI;

    private Hero player;
    /// <summary>
    /// Set by OnRemoteOpened and ReturnToRemote; until it is true, Update ignores both keys.
    /// </summary>
    private bool isRemoteActive = false;

    void Start()
    {
        player = FindObjectOfType<Hero>();
        Debug.Log("Remote Controller Started");

        if (terminalUI != null)
        {
            terminalUI.SetActive(false);
        }
    }

    void Update()
    {
        if (isRemoteActive)
        {
            if (Input.GetKeyDown(KeyCode.F))
            {
                OpenTerminal();
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                CloseRemote();
            }
        }
    }

    public void OnRemoteOpened()
    {
        Debug.Log("Remote opened");
        isRemoteActive = true;
    }

    public void OpenTerminal()
    {
        if (terminalUI != null && !terminalUI.activeSelf)
        {
            Debug.Log("Opening terminal...");

            // Deactivating this object halts its Update, so F and Escape do nothing while the
            // terminal is open.
            gameObject.SetActive(false);
            terminalUI.SetActive(true);

            var terminal = terminalUI.GetComponent<TerminalHackPuzzle>();
            if (terminal != null)
            {
                terminal.ResetPuzzle();
            }
        }
        else
        {
            Debug.LogWarning("Terminal UI not assigned or already active!");
        }
    }

    public void ReturnToRemote()
    {
        if (terminalUI != null)
        {
            terminalUI.SetActive(false);
        }
        gameObject.SetActive(true);
        isRemoteActive = true;
    }

    public void CloseRemote()
    {
        isRemoteActive = false;
        if (player != null)
        {
            player.CloseRemote();
        }

        // Hides the terminal only if it is showing; this object's own active state is left as it
        // is.
        if (terminalUI != null && terminalUI.activeSelf)
        {
            terminalUI.SetActive(false);
        }
    }

}
