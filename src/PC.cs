/*
 * Runs an interactive computer in a 2D level. While the player is inside its trigger, pressing E
 * opens a code panel and pauses time. When the panel reports success through
 * ExecutePlatformAction, the computer either starts a moving platform or enables or disables lists
 * of objects. It then marks itself solved, may spawn a remote pickup, and switches to its solved
 * look. Wasps inside the same trigger are kept in a set and make the computer interfered, which
 * blocks the first panel. A solved computer that requires a disk can take one from the player and
 * then opens a second panel.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PC : MonoBehaviour, IComputer
{
    [Header("Platform Settings")]
    public PlatformActionType actionType = PlatformActionType.ActivateMovement;

    [Header("For Movement Activation")]
    public MovingPlatformVertical movingPlatform;

    [Header("For GameObject Activation")]
    public GameObject[] platformsToActivate;

    [Header("For GameObject Disabled")]
    public GameObject[] platformsToDisable;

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
    /// <summary>
    /// True while wasps are inside the trigger; it blocks the first panel in Update and the prompt
    /// refresh in OnPanelClosed.
    /// </summary>
    private bool isInterfered = false;
    [Header("Remote Reward")]
    public bool givesRemote = false;                     // <-- выдавать пульт?
    public GameObject remotePickupPrefab;               // префаб пульта
    public Transform remoteSpawnPoint;                  // куда спавнить (не обязательно)

    private void Start()
    {
        // Applies the inspector values to the three visual variants, then the slot is hidden
        // anyway, overriding what UpdatePCVisualState chose for it.
        UpdatePCVisualState();

        if (diskSlotObject != null)
        {
            diskSlotObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Branches are tried in order. An unsolved, clear computer opens the first panel, a solved
        // one that needs a disk tries insertion, and one with a disk opens the second panel. An
        // interfered, unsolved computer with no disk matches none of them and ignores the key.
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
        // A time scale of zero freezes physics and scaled time while the panel is open; Update and
        // key input keep running.
        Time.timeScale = 0f;
        ConnectToPanel();
    }

    private void TryInsertDisk()
    {
        // The Player-tagged object is looked up on each attempt. If Hero reports no disk, nothing
        // changes.
        Hero player = GameObject.FindGameObjectWithTag("Player").GetComponent<Hero>();
        if (player != null && player.HasDisk())
        {
            hasDiskInserted = true;
            player.UseDisk();
            if (diskSlotObject != null)
            {
                diskSlotObject.SetActive(false);
            }
        }
    }

    private void OpenSecondCodePanel()
    {
        HideUI();
        // If no second panel is assigned, only the prompt disappears and time keeps running.
        if (secondCodePanel != null)
        {
            secondCodePanel.SetActive(true);
            Time.timeScale = 0f;

            // Hands this computer to the panel's SetConnectedComputer method; DontRequireReceiver
            // means a panel without that method raises no error.
            secondCodePanel.SendMessage("SetConnectedComputer", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void ConnectToPanel()
    {
        codeErrorPanel.SendMessage("SetConnectedComputer", this, SendMessageOptions.DontRequireReceiver);
    }

    public void ExecutePlatformAction()
    {
        // Makes the action run at most once, so a repeated success callback changes nothing.
        if (isSolved)
        {
            return;
        }

        switch (actionType)
        {
            case PlatformActionType.ActivateMovement:
                if (movingPlatform != null)
                {
                    movingPlatform.ActivateMovement();
                }
                break;

            case PlatformActionType.ActivateGameObjects:
                // Null entries in the array are skipped rather than throwing; for example, with
                // three slots and one empty, two objects are enabled.
                foreach (GameObject plt in platformsToActivate)
                {
                    if (plt != null)
                    {
                        plt.SetActive(true);
                    }
                }
                break;

            case PlatformActionType.DisabledGameObjects:
                foreach (GameObject plt in platformsToDisable)
                {
                    if (plt != null)
                    {
                        plt.SetActive(false);
                    }
                }
                break;
        }

        // Runs after every branch, even when movingPlatform is unassigned, so the computer counts
        // as solved whether or not anything moved.
        MarkAsSolved();
    }

    public void ExecuteSecondAction()
    {
        // Only writes a log line; this class gives the second code no gameplay effect.
        Debug.Log("Second code solved");
    }

    private void UpdatePCVisualState()
    {
        // Solved wins over interference: once isSolved is true, only solvedPC is shown, whatever
        // isInterfered says.
        if (isSolved)
        {
            // Показываем только решенный компьютер
            if (normalPC != null) normalPC.SetActive(false);
            if (interferedPC != null) interferedPC.SetActive(false);
            if (solvedPC != null) solvedPC.SetActive(true);
        }
        else
        {
            // Показываем нормальный или заражённый в зависимости от состояния
            if (normalPC != null) normalPC.SetActive(!isInterfered);
            if (interferedPC != null) interferedPC.SetActive(isInterfered);
            if (solvedPC != null) solvedPC.SetActive(false); // Скрываем PC3
        }

        // Слот для диска
        if (diskSlotObject != null)
        {
            // The slot appears only between solving and inserting: requiresDisk true, isSolved
            // true and no disk shows it, and inserting the disk hides it.
            diskSlotObject.SetActive(requiresDisk && isSolved && !hasDiskInserted);
        }
    }

    /// <summary>
    /// Holds the wasps currently overlapping. As a set, it counts a wasp reported entering twice
    /// only once.
    /// </summary>
    private HashSet<GameObject> waspsInTrigger = new HashSet<GameObject>();

    public void SetInterferedState(bool interfered)
    {
        // Repeated wasp entries cause no redraw and no log line.
        if (isInterfered == interfered) return;

        isInterfered = interfered;
        UpdatePCVisualState();

        Debug.Log($"PC {name} interfered state: {isInterfered}, wasps count: {waspsInTrigger.Count}");
    }
    public void MarkAsSolved()
    {
        if (isSolved) return;

        isSolved = true;
        // Clears interference so OnPanelClosed can restore the prompt; waspsInTrigger is left
        // unchanged.
        isInterfered = false;
        UpdatePCVisualState();

        // Спавн пульта при решении
        if (givesRemote && remotePickupPrefab != null)
        {
            // Without a spawn point, the remote appears 2 units above the computer. The isSolved
            // guard above limits this to one spawn.
            Vector3 spawnPos = remoteSpawnPoint != null ? remoteSpawnPoint.position : transform.position + Vector3.up * 2f;
            Instantiate(remotePickupPrefab, spawnPos, Quaternion.identity);
        }
        HideUI();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Wasp"))
        {
            // Добавляем осу в список
            waspsInTrigger.Add(collision.gameObject);
            Debug.Log($"Wasp entered. Total wasps: {waspsInTrigger.Count}");

            // Устанавливаем состояние помех
            SetInterferedState(true);
        }

        if (collision.gameObject.CompareTag("Player"))
        {
            isPlayerInRange = true;
            UpdateUI();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Wasp"))
        {
            // Убираем осу из списка
            waspsInTrigger.Remove(collision.gameObject);
            Debug.Log($"Wasp exited. Total wasps: {waspsInTrigger.Count}");

            // Снимаем помеху только если не осталось ос
            if (waspsInTrigger.Count == 0)
            {
                SetInterferedState(false);
            }
        }

        if (collision.gameObject.CompareTag("Player"))
        {
            isPlayerInRange = false;
            HideUI();
        }
    }

    private void ValidateWaspState()
    {
        // Удаляем null сущности из списка
        waspsInTrigger.RemoveWhere(wasp => wasp == null);

        bool shouldBeInterfered = waspsInTrigger.Count > 0;

        if (isInterfered != shouldBeInterfered)
        {
            SetInterferedState(shouldBeInterfered);
        }
    }

    // В FixedUpdate добавляем проверку каждые несколько кадров
    private void FixedUpdate()
    {
        // Time.frameCount counts rendered frames, so this runs on fixed steps that fall in every
        // 60th frame: none, one or several times in that frame, depending on the physics rate.
        if (!isSolved && Time.frameCount % 60 == 0)
        {
            ValidateWaspState();
        }
    }

    private void UpdateUI()
    {
        if (!isPlayerInRange) return;

        // Text changes only when both labels are assigned. The branch order matches Update so the
        // prompt fits what E will do.
        if (interactionText != null && interactionText2 != null)
        {
            if (!isSolved)
            {
                interactionText.text = "Для взаимодействия нажмите E";
                interactionText2.text = isInterfered ? "Компьютер с помехами!" : "Исправьте ошибку в коде";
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
                // Reached when the computer is solved, needs no disk and has none inserted, so no
                // prompt is shown.
                HideUI();
            }
        }
    }

    private void ShowUI()
    {
        // Stops a prompt from appearing after the player has left the trigger.
        if (!isPlayerInRange) return;

        if (interactionText != null)
        {
            interactionText.gameObject.SetActive(true);
        }
        if (interactionText2 != null)
        {
            interactionText2.gameObject.SetActive(true);
        }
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
        // Wasps still overlapping stop counting until they enter the trigger again.
        waspsInTrigger.Clear();
        isSolved = false;
        hasDiskInserted = false;
        isInterfered = false;
        UpdatePCVisualState();
    }

    /// <summary>
    /// Selects the branch in ExecutePlatformAction.
    /// </summary>
    public enum PlatformActionType
    {
        ActivateMovement,    // Включить движение платформ (кнопка -> сиреневый код)
        ActivateGameObjects, // Включить объекты (кнопка -> воскл знак код)
        DisabledGameObjects  // Выключить объекты (кнопка -> блок код)
    }
}
