/*
 * Drives one in-world computer through up to three stages: a first code panel, an optional disk
 * insertion, and a second code panel. Trigger callbacks track whether the player is in range and
 * which Wasp-tagged objects overlap it. Any overlapping wasp marks the computer as interfered,
 * which swaps the shown model and blocks the first panel. Pressing E in range pauses game time,
 * opens the matching panel and hands this component to it through SendMessage.
 * ExecutePlatformAction, ExecuteSecondAction and OnPanelClosed are the public entry points for
 * whatever receives it. Solving runs the configured action once, marks the computer solved and can
 * spawn a remote pickup.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class PC3 : MonoBehaviour, IComputer
{
    [Header("Platform Settings")]
    public PlatformActionType actionType;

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
    /// A set, so a wasp that enters twice is counted once; interference lifts only when it empties.
    /// Entries for destroyed objects are pruned by ValidateWaspState.
    /// </summary>
    private HashSet<GameObject> waspsInTrigger = new HashSet<GameObject>();
    private bool isInterfered = false;

    public enum PlatformActionType
    {
        ActivateMovement,
        ActivateGameObjects,
        DisabledGameObjects
    }

    [Header("Remote Reward")]
    public bool givesRemote;
    public GameObject remotePickupPrefab;
    public Transform remoteSpawnPoint;

    [Header("Second Action - Barrier Disable")]
    public GameObject[] barriersToDisable;

    /// <summary>
    /// The slot is hidden after the visual refresh, which overrides UpdatePCVisualState even if it
    /// had just shown the slot for a pre-solved computer.
    /// </summary>
    void Start()
    {
        UpdatePCVisualState();

        if (diskSlotObject != null)
        {
            diskSlotObject.SetActive(false);
        }
    }

    void Update()
    {
        // The first matching branch wins. An interfered, unsolved computer ignores E, and so does
        // a solved one that needs no disk and has none. Once a disk is in, every press reopens the
        // second panel.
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

    /// <summary>
    /// codeErrorPanel is used without a null check, so it must be assigned. Time stays frozen at
    /// timeScale 0 until other code changes it.
    /// </summary>
    private void OpenFirstCodePanel()
    {
        HideUI();
        codeErrorPanel.SetActive(true);
        Time.timeScale = 0f;
        ConnectToPanel();
    }

    /// <summary>
    /// The Player-tagged object is looked up on each press. The flag is set and the disk consumed
    /// only when Hero reports a disk; otherwise nothing changes.
    /// </summary>
    private void TryInsertDisk()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            var hero = player.GetComponent<Hero>();
            if (hero != null && hero.HasDisk())
            {
                hasDiskInserted = true;
                hero.UseDisk();
                if (diskSlotObject != null)
                {
                    diskSlotObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// If no second panel is assigned, the press only hides the prompts.
    /// </summary>
    private void OpenSecondCodePanel()
    {
        HideUI();
        if (secondCodePanel != null)
        {
            secondCodePanel.SetActive(true);
            Time.timeScale = 0f;

            // DontRequireReceiver keeps the call from logging an error when no component on the
            // panel defines SetConnectedComputer.
            secondCodePanel.SendMessage("SetConnectedComputer", this, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void ConnectToPanel()
    {
        codeErrorPanel.SendMessage("SetConnectedComputer", this, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The isSolved guard means the action runs at most once until ResetPCState. For example, with
    /// DisabledGameObjects every non-null entry of platformsToDisable is deactivated, and then
    /// MarkAsSolved runs. Null entries are skipped, but the arrays themselves must not be null.
    /// </summary>
    public void ExecutePlatformAction()
    {
        if (isSolved) return;

        switch (actionType)
        {
            case PlatformActionType.ActivateMovement:
                if (movingPlatform != null)
                {
                    movingPlatform.ActivateMovement();
                }
                break;

            case PlatformActionType.ActivateGameObjects:
                foreach (GameObject platform in platformsToActivate)
                {
                    if (platform != null)
                    {
                        platform.SetActive(true);
                    }
                }
                break;
            
            case PlatformActionType.DisabledGameObjects:
                foreach(GameObject platform in platformsToDisable){
                    if(platform != null)
                    {
                        platform.SetActive(false);
                    }
                }
                break;
        }

        MarkAsSolved();
    }

    /// <summary>
    /// This method has no solved, disk or repeat check, so each call deactivates the barriers
    /// again. Deactivating an already inactive object changes nothing. A null or empty array does
    /// nothing.
    /// </summary>
    public void ExecuteSecondAction()
    {
        Debug.Log("Second code solved - disabling barriers");
        
        if (barriersToDisable != null && barriersToDisable.Length > 0)
        {
            foreach (GameObject barrier in barriersToDisable)
            {
                if (barrier != null)
                {
                    barrier.SetActive(false);
                    Debug.Log($"Barrier disabled: {barrier.name}");
                }
            }
        }
    }

    /// <summary>
    /// When all three models are assigned, exactly one is active, and solved takes priority over
    /// interfered. The disk slot shows only while a disk is required, the computer is solved and no
    /// disk is in.
    /// </summary>
    private void UpdatePCVisualState()
    {
        if (isSolved)
        {
            if (normalPC != null) normalPC.SetActive(false);
            if (interferedPC != null) interferedPC.SetActive(false);
            if (solvedPC != null) solvedPC.SetActive(true);
        }
        else
        {
            if (normalPC != null) normalPC.SetActive(!isInterfered);
            if (interferedPC != null) interferedPC.SetActive(isInterfered);
            if (solvedPC != null) solvedPC.SetActive(false);
        }

        if (diskSlotObject != null)
        {
            diskSlotObject.SetActive(requiresDisk && isSolved && !hasDiskInserted);
        }
    }
    
    /// <summary>
    /// The early return skips the refresh and the log when nothing changes, for example when a
    /// second wasp enters.
    /// </summary>
    public void SetInterferedState(bool interfered)
    {
        if (isInterfered == interfered) return;

        isInterfered = interfered;
        UpdatePCVisualState();
        Debug.Log($"PC {name} interfered state: {isInterfered}, wasps count: {waspsInTrigger.Count}");
    }

    /// <summary>
    /// Clearing isInterfered shows the solved model even with wasps present. Later wasp entries can
    /// set the flag again, but the solved branch of UpdatePCVisualState ignores it. The remote
    /// spawns at remoteSpawnPoint, or else two units above the computer: from (5,1,0) that is
    /// (5,3,0).
    /// </summary>
    public void MarkAsSolved()
    {
        if (isSolved) return;

        isSolved = true;
        isInterfered = false;
        UpdatePCVisualState();

        if (givesRemote && remotePickupPrefab != null)
        {
            Vector3 spawnPos = remoteSpawnPoint != null ? remoteSpawnPoint.position : transform.position + Vector3.up * 2f;
            Instantiate(remotePickupPrefab, spawnPos, Quaternion.identity);
        }
        
        HideUI();
    }

    /// <summary>
    /// The prompt text is refreshed only when the player enters. A wasp arriving while the player
    /// stands here changes the model but not the prompt.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Wasp"))
        {
            waspsInTrigger.Add(collision.gameObject);
            Debug.Log($"Wasp entered. Total wasps: {waspsInTrigger.Count}");
            SetInterferedState(true);
        }

        if (collision.gameObject.CompareTag("Player"))
        {
            isPlayerInRange = true;
            UpdateUI();
        }
    }

    /// <summary>
    /// Removing an object that is not in the set does nothing; interference clears only when the
    /// last wasp leaves.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Wasp"))
        {
            waspsInTrigger.Remove(collision.gameObject);
            Debug.Log($"Wasp exited. Total wasps: {waspsInTrigger.Count}");
            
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

    /// <summary>
    /// Destroyed objects compare equal to null in Unity, so they are dropped before interference is
    /// recomputed from the remaining count.
    /// </summary>
    private void ValidateWaspState()
    {
        waspsInTrigger.RemoveWhere(wasp => wasp == null);
        
        bool shouldBeInterfered = waspsInTrigger.Count > 0;
        if (isInterfered != shouldBeInterfered)
        {
            SetInterferedState(shouldBeInterfered);
        }
    }

    /// <summary>
    /// Time.frameCount counts rendered frames, so this check runs on the fixed steps that fall in
    /// every 60th frame. It can run several times in such a frame, or not at all if that frame has
    /// no fixed step.
    /// </summary>
    private void FixedUpdate()
    {
        if (!isSolved && Time.frameCount % 60 == 0)
        {
            ValidateWaspState();
        }
    }
    /// <summary>
    /// Nothing is shown unless both texts are assigned. The branches mirror Update's, so the prompt
    /// describes what E will do. A solved computer that needs no disk hides the prompts.
    /// </summary>
    private void UpdateUI()
    {
        if (!isPlayerInRange) return;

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
                HideUI();
            }
        }
    }

    /// <summary>
    /// The range check means the prompts can never appear while the player is away.
    /// </summary>
    private void ShowUI()
    {
        if (!isPlayerInRange) return;

        if (interactionText != null) interactionText.gameObject.SetActive(true);
        if (interactionText2 != null) interactionText2.gameObject.SetActive(true);
    }

    private void HideUI()
    {
        if (interactionText != null) interactionText.gameObject.SetActive(false);
        if (interactionText2 != null) interactionText2.gameObject.SetActive(false);
    }

    /// <summary>
    /// The prompt comes back only if the player is still in range and the computer is not
    /// interfered. The inner condition lists the same cases in which UpdateUI shows text.
    /// </summary>
    public void OnPanelClosed()
    {
        if (isPlayerInRange && !isInterfered)
        {
            if (!isSolved || (isSolved && requiresDisk && !hasDiskInserted) || hasDiskInserted)
            {
                UpdateUI();
            }
        }
    }

    /// <summary>
    /// Only the flags and the models reset. Objects toggled by the actions keep their state, and
    /// wasps still overlapping are not counted until they enter again.
    /// </summary>
    public void ResetPCState()
    {
        waspsInTrigger.Clear();
        isSolved = false;
        hasDiskInserted = false;
        isInterfered = false;
        UpdatePCVisualState();
    }
}
