/*
 * Runs an interactive computer whose code panels can drive a moving platform in two stages. The
 * first solved code starts the platform's horizontal movement, or enables a list of objects. A
 * second code, opened after the player inserts a disk into the solved computer, starts the
 * vertical movement. Wasps in the trigger are counted with an integer, and the first one puts the
 * computer into an interfered state that blocks the first panel. SetPCState, MarkAsSolved and
 * ResetPCState each switch the normal, interfered and solved variants themselves. Time is paused
 * while a panel is open, and the panel receives this computer through SetConnectedComputer.
 */
using UnityEngine;
using TMPro;

public class PC2 : MonoBehaviour, IComputer
{
    [Header("Platform Settings")]
    public PlatformActionType actionType = PlatformActionType.ActivateMovement;

    [Header("For Movement Activation")]
    public MovingPlatform movingPlatform;

    [Header("For GameObject Activation")]
    public GameObject[] platformsToActivate;

    [Header("UI Settings")]
    public TMP_Text interactionText;
    public TMP_Text interactionText2;
    public GameObject codeErrorPanel;
    public GameObject diskSlotObject;

    [Header("PC States")]
    public GameObject normalPC;
    public GameObject interferedPC;
    public GameObject solvedPC;

    [Header("Disk Settings")]
    public bool requiresDisk = false;
    public GameObject secondCodePanel;

    [Header("Settings")]
    public bool isSolved = false;
    public bool hasDiskInserted = false;
    private bool isPlayerInRange = false;
    private bool isInterfered = false;

    [Header("Remote Reward")]
    public bool givesRemote = false;                     // <-- выдавать пульт?
    public GameObject remotePickupPrefab;               // префаб пульта
    public Transform remoteSpawnPoint;                  // куда спавнить (не обязательно)

    /// <summary>
    /// Goes up on each wasp entry and down on each exit. Only a change to 1 or to 0 alters the
    /// interfered state.
    /// </summary>
    private int waspCount = 0;
    // Флаги для отслеживания активированных движений
    private bool firstMovementActivated = false;
    private bool secondMovementActivated = false;

    private void Start()
    {
        // isInterfered starts false, so this call returns early and leaves the variants as they
        // were set in the scene.
        SetPCState(false);

        if (diskSlotObject != null)
        {
            diskSlotObject.SetActive(false);
        }

        Debug.Log($"PC {gameObject.name} initialized. requiresDisk: {requiresDisk}");
    }

    private void Update()
    {
        // Branches are tried in order. An unsolved, interfered computer with no disk matches none
        // of them and ignores the key.
        if (isPlayerInRange && Input.GetKeyDown(KeyCode.E))
        {
            if (!isInterfered && !isSolved)
            {
                OpenFirstCodePanel();
            }
            else if (isSolved && !hasDiskInserted && requiresDisk)
            {
                TryInsertDisk();
            }
            else if (hasDiskInserted)
            {
                OpenSecondCodePanel();
            }
        }
    }

    private void OpenFirstCodePanel()
    {
        HideUI();
        codeErrorPanel.SetActive(true);
        // A time scale of zero freezes physics and scaled time while the panel is open.
        Time.timeScale = 0f;
        ConnectToPanel();
    }

    private void TryInsertDisk()
    {
        // The Player-tagged object is looked up on each attempt. Without a disk, only a log line
        // is written and the computer stays waiting for one.
        Hero player = GameObject.FindGameObjectWithTag("Player").GetComponent<Hero>();
        if (player != null && player.HasDisk())
        {
            hasDiskInserted = true;
            player.UseDisk();
            if (diskSlotObject != null)
            {
                diskSlotObject.SetActive(false);
                Debug.Log("Disk slot hidden after disk insertion");
            }
            Debug.Log("Disk inserted into PC " + gameObject.name);
        }
        else
        {
            Debug.Log("Player doesn't have the disk!");
        }
    }

    private void OpenSecondCodePanel()
    {
        HideUI();
        if (secondCodePanel != null)
        {
            secondCodePanel.SetActive(true);
            Time.timeScale = 0f;

            // DontRequireReceiver means a panel without SetConnectedComputer raises no error.
            secondCodePanel.SendMessage("SetConnectedComputer", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void ConnectToPanel()
    {
        codeErrorPanel.SendMessage("SetConnectedComputer", this, SendMessageOptions.DontRequireReceiver);
    }

    public void ExecutePlatformAction()
    {
        // Makes the first action run at most once per solve.
        if (isSolved)
        {
            return;
        }

        switch (actionType)
        {
            case PlatformActionType.ActivateMovement:
                // The flag stays set until ResetPCState, so the horizontal movement cannot be
                // started twice.
                if (movingPlatform != null && !firstMovementActivated)
                {
                    // Для первого кода активируем только первое движение
                    movingPlatform.ActivateHorizontalMovement();
                    firstMovementActivated = true;
                    Debug.Log("First code solved - horizontal movement activated");
                }
                break;

            case PlatformActionType.ActivateGameObjects:
                // Null entries are skipped, so empty slots in the array cause no error.
                foreach (GameObject plt in platformsToActivate)
                {
                    if (plt != null)
                    {
                        plt.SetActive(true);
                    }
                }
                Debug.Log("First code solved - platforms activated");
                break;
        }

        // Runs whether or not a movement or object change happened, for example when
        // movingPlatform is unassigned.
        MarkAsSolved();
    }

    public void ExecuteSecondAction()
    {
        // Для второго кода активируем второе движение
        if (actionType == PlatformActionType.ActivateMovement &&
            movingPlatform != null && !secondMovementActivated)
        {
            movingPlatform.ActivateVerticalMovement();
            secondMovementActivated = true;
            Debug.Log("Second code solved - vertical movement activated");
        }
    }

    public void SetPCState(bool interfered)
    {
        // A solved computer ignores wasps, so interference never replaces the solved look.
        if (isSolved)
        {
            return;
        }

        // Repeated calls with the same value cause no redraw and no log line.
        if (isInterfered == interfered)
        {
            return;
        }

        isInterfered = interfered;

        if (normalPC != null)
        {
            normalPC.SetActive(!interfered);
        }

        if (interferedPC != null)
        {
            interferedPC.SetActive(interfered);
        }

        if (solvedPC != null)
        {
            // The solved variant stays hidden in both the normal and interfered looks.
            solvedPC.SetActive(false);
        }

        Debug.Log("PC " + gameObject.name + " State Changed to: " +
                 (interfered ? "INTERFERED" : "NORMAL"));
    }

    public void MarkAsSolved()
    {
        if (isSolved)
        {
            Debug.Log("PC " + gameObject.name + " already solved!");
            return;
        }

        // isInterfered is not cleared here; from now on SetPCState no longer changes it.
        isSolved = true;
        Debug.Log("Marking PC " + gameObject.name + " as SOLVED");

        // Скрываем обычный компьютер
        if (normalPC != null)
        {
            normalPC.SetActive(false);
            Debug.Log("Normal PC hidden");
        }

        // Скрываем компьютер с помехами
        if (interferedPC != null)
        {
            interferedPC.SetActive(false);
            Debug.Log("Interfered PC hidden");
        }

        // Показываем решенный компьютер
        if (solvedPC != null)
        {
            solvedPC.SetActive(true);
            Debug.Log("Solved PC shown");
        }

        // Активируем слот для диска если компьютер требует диск
        if (requiresDisk && diskSlotObject != null)
        {
            // TryInsertDisk hides the slot again once a disk is inserted.
            diskSlotObject.SetActive(true);
            Debug.Log("Disk slot shown for PC requiring disk");
        }

        // Спавн пульта при решении
        if (givesRemote && remotePickupPrefab != null)
        {
            SpawnRemote();
        }

        HideUI();

        Debug.Log($"PC {gameObject.name} successfully marked as SOLVED. requiresDisk: {requiresDisk}");
    }

    private void SpawnRemote()
    {
        // Without a spawn point, the remote appears 2 units above the computer. The isSolved guard
        // limits it to one spawn.
        Vector3 spawnPos = remoteSpawnPoint != null ? remoteSpawnPoint.position : transform.position + Vector3.up * 2f;
        Instantiate(remotePickupPrefab, spawnPos, Quaternion.identity);
        Debug.Log($"Remote spawned after completing PC: {gameObject.name}");
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Wasp"))
        {
            waspCount++;
            // For example, the first wasp takes the count from 0 to 1 and sets interference; a
            // second takes it to 2 and changes nothing.
            if (waspCount == 1)
            {
                SetPCState(true);
            }
        }

        if (collision.gameObject.CompareTag("Player"))
        {
            Debug.Log("Player entered PC: " + gameObject.name);
            isPlayerInRange = true;
            UpdateUI();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Wasp"))
        {
            waspCount--;
            // Taking the count from 2 to 1 keeps interference, and from 1 to 0 clears it. An exit
            // with no matching entry resets the count to 0 instead of going negative.
            if (waspCount <= 0)
            {
                waspCount = 0;
                SetPCState(false);
            }
        }

        if (collision.gameObject.CompareTag("Player"))
        {
            Debug.Log("Player exited PC: " + gameObject.name);
            isPlayerInRange = false;
            HideUI();
        }
    }

    private void UpdateUI()
    {
        if (!isPlayerInRange) return;

        if (interactionText != null && interactionText2 != null)
        {
            // The same prompt is shown whether or not the computer is interfered, though E does
            // nothing while it is.
            if (!isSolved)
            {
                interactionText.text = "Для взаимодействия нажмите E";
                interactionText2.text = "Исправьте ошибку в коде";
                ShowUI();
            }
            else if (isSolved && !hasDiskInserted && requiresDisk)
            {
                interactionText.text = "Чтобы вставить диск, нажмите E";
                interactionText2.text = "Требуется диск";
                ShowUI();
            }
            else if (hasDiskInserted)
            {
                interactionText.text = "Чтобы получить доступ, нажмите E";
                interactionText2.text = "Диск вставлен - запускаем программу";
                ShowUI();
            }
            else
            {
                HideUI();
            }
        }
    }

    private void ShowUI()
    {
        // Stops the prompt from appearing after the player has left the trigger.
        if (!isPlayerInRange) return;

        if (interactionText != null)
        {
            interactionText.gameObject.SetActive(true);
        }
        if (interactionText2 != null)
        {
            interactionText2.gameObject.SetActive(true);
        }

        Debug.Log("Showing UI for PC: " + gameObject.name);
    }

    private void HideUI()
    {
        if (interactionText != null)
        {
            interactionText.gameObject.SetActive(false);
        }
        if (interactionText2 != null)
        {
            interactionText2.gameObject.SetActive(false);
        }
    }

    public void OnPanelClosed()
    {
        Debug.Log($"Panel closed for PC: {gameObject.name}, player in range: {isPlayerInRange}");

        if (isPlayerInRange && !isInterfered)
        {
            // These three conditions are the cases in which UpdateUI shows text.
            if (!isSolved || (isSolved && requiresDisk && !hasDiskInserted) || hasDiskInserted)
            {
                UpdateUI();
            }
        }
    }

    public void ResetPCState()
    {
        // Clearing the movement flags lets both movements run again after the computer is solved
        // again.
        waspCount = 0;
        isSolved = false;
        hasDiskInserted = false;
        firstMovementActivated = false;
        secondMovementActivated = false;

        // isSolved is already false, so this call is not blocked, but it only acts if the computer
        // was interfered. The explicit SetActive calls below give the default look in either case.
        SetPCState(false);

        if (normalPC != null)
        {
            normalPC.SetActive(true);
        }
        if (interferedPC != null)
        {
            interferedPC.SetActive(false);
        }
        if (solvedPC != null)
        {
            solvedPC.SetActive(false);
        }
        if (diskSlotObject != null)
        {
            diskSlotObject.SetActive(false);
        }

        Debug.Log("PC " + gameObject.name + " reset to initial state");
    }

    /// <summary>
    /// Selects the branch in ExecutePlatformAction; ActivateMovement also enables the second-code
    /// movement.
    /// </summary>
    public enum PlatformActionType
    {
        ActivateMovement,    // Включить движение платформ (кнопка -> сиреневый код)
        ActivateGameObjects  // Включить объекты (кнопка -> воскл знак код)
    }
}
