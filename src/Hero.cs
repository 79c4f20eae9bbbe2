using UnityEngine;

/// <summary>
/// The player (tag Player): loses health to wasp stings, carries one disk at a time for the PCs,
/// and once it has the remote, R shows or hides the remote menu.
/// </summary>
public class Hero : MonoBehaviour
{
    public int health = 3;
    public bool isAlive = true;

    [Header("Remote")]
    public bool hasRemote = false;
    public GameObject remoteMenu;

    private bool hasDisk = false;

    void Update()
    {
        if (hasRemote && Input.GetKeyDown(KeyCode.R))
        {
            if (remoteMenu.activeSelf)
            {
                CloseRemote();
            }
            else
            {
                remoteMenu.SetActive(true);
                // The remote's screen may be hidden behind the terminal, so inactive objects count.
                remoteMenu.GetComponentInChildren<AreaRemoteController>(true).OnRemoteOpened();
            }
        }
    }

    public void TakeDamage(int damage)
    {
        health -= damage;
        Debug.Log("Hero took damage, health: " + health);

        if (health <= 0)
        {
            isAlive = false;
            Debug.Log("Hero died");
        }
    }

    public void GetDisk()
    {
        hasDisk = true;
    }

    public bool HasDisk()
    {
        return hasDisk;
    }

    public void UseDisk()
    {
        hasDisk = false;
    }

    public void CloseRemote()
    {
        if (remoteMenu != null)
        {
            remoteMenu.SetActive(false);
        }
    }
}
