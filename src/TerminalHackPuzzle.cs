/*
 * Runs a password-guessing terminal. At start it picks a secret word from the dictionary, adds up
 * to two decoys, and types a boot screen line by line, with the options partly masked. A submitted
 * guess is trimmed, upper-cased and compared to the secret. A wrong guess costs an attempt and
 * shows position-based closeness hints. The right guess types a success screen and calls
 * DeactivateWasp on every active Wasp-tagged WaspMove. Coroutines write the screen one after
 * another, while isTyping, isHackInProgress and isBootComplete gate input and closing. Closing
 * goes through Hero.CloseRemote.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class TerminalHackPuzzle : MonoBehaviour
{
    [Header("Terminal UI Elements")]
    public TMP_Text[] screenLines;
    public TMP_InputField passwordInput;
    public Button submitButton;
    public Button closeButton;
    public Image terminalBackground;

    [Header("Puzzle Settings")]
    public int attemptsAllowed = 4;
    public float typeDelay = 0.02f;
    /// <summary>
    /// Must hold at least one word, and at least three distinct words to produce three options.
    /// Entries should be upper case, since guesses are upper-cased before comparison.
    /// </summary>
    public string[] passwordDictionary = new string[]
    {
        "ДРАКОН", "ЕДИНОРОГ", "РАКЕТА", "КОСМОС", "ВОЛШЕБНИК",
        "МАГИЯ", "ЗАМОК", "СОКРОВИЩЕ", "ПИРАТ", "НИНДЗЯ", "РОБОТ",
        "ДИНОЗАВР", "СУПЕРГЕРОЙ", "ПРИШЕЛЕЦ", "ПРИЗРАК", "МОНСТР", "КОРОЛЬ",
        "ПРИНЦЕССА", "РЫЦАРЬ", "ВОЛК", "ЛИСА", "МЕДВЕДЬ", "ЗАЯЦ", "СОВА", "ТИГР", "СЛОН"
    };

    private string correctPassword;
    private List<string> availablePasswords = new List<string>();
    private int attemptsLeft;
    private bool isTyping;
    private bool isHackInProgress;
    private bool waspsDeactivated;
    private bool isBootComplete;
    private AudioSource audioSource;

    [Header("Hint System")]
    public TMP_Text hintText;
    public GameObject hintPanel;

    public Color correctColor = Color.green;
    public Color wrongColor = Color.red;

    public AudioClip typeSound;
    public AudioClip accessGrantedSound;
    public AudioClip accessDeniedSound;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        InitializeTerminal();
        SetupUI();
    }

    /// <summary>
    /// The decoy loop stops after 50 draws, so a dictionary with few distinct words ends up with
    /// fewer options instead of looping forever. The 26-word list usually fills three slots within
    /// a few draws.
    /// </summary>
    void InitializeTerminal()
    {
        attemptsLeft = attemptsAllowed;
        isHackInProgress = false;
        waspsDeactivated = false;
        isBootComplete = false;

        correctPassword = passwordDictionary[Random.Range(0, passwordDictionary.Length)];
        Debug.Log("🔐 Правильный пароль: " + correctPassword);

        availablePasswords.Clear();
        availablePasswords.Add(correctPassword);

        int safetyCounter = 0;
        int maxIterations = 50;

        while (availablePasswords.Count < 3 && safetyCounter < maxIterations)
        {
            string randomPassword = passwordDictionary[Random.Range(0, passwordDictionary.Length)];
            if (!availablePasswords.Contains(randomPassword) && randomPassword != correctPassword)
            {
                availablePasswords.Add(randomPassword);
            }
            safetyCounter++;
        }

        // Sorting by fresh random keys shuffles the list, so the secret does not always appear
        // first.
        availablePasswords = availablePasswords.OrderBy(x => Random.value).ToList();

        // The secret is added first and shuffling keeps every item, so this branch is only a
        // safeguard.
        if (!availablePasswords.Contains(correctPassword))
        {
            Debug.LogError("❌ Ошибка: правильный пароль не добавлен в список!");
            availablePasswords[0] = correctPassword;
        }

        Debug.Log("📋 Доступные пароли: " + string.Join(", ", availablePasswords));

        StartCoroutine(StartTerminalBootSequence());
    }

    /// <summary>
    /// closeButton is disabled without a null check, so it must be assigned. Enter in the field and
    /// the button both reach SubmitPassword and share its guard.
    /// </summary>
    void SetupUI()
    {
        if (submitButton != null)
        {
            submitButton.onClick.AddListener(SubmitPassword);
        }

        if (closeButton != null)
        {
            closeButton.onClick.AddListener(CloseTerminal);
        }

        if (passwordInput != null)
        {
            passwordInput.onSubmit.AddListener((text) => SubmitPassword());
        }

        closeButton.interactable = false;
    }

    IEnumerator StartTerminalBootSequence()
    {
        isTyping = true;

        yield return StartCoroutine(TypeLine(0, "> ЗАГРУЗКА ТЕРМИНАЛА БЕРЛОГИ...", true));
        yield return new WaitForSeconds(0.2f);

        yield return StartCoroutine(TypeLine(1, "> СИСТЕМА БЕЗОПАСНОСТИ v2.4", true));

        yield return StartCoroutine(TypeLine(2, "> ДОСТУП К ОСАМ: ЗАБЛОКИРОВАН", true));
        yield return new WaitForSeconds(0.1f);
        
        yield return StartCoroutine(TypeLine(3, "> ТРЕБУЕТСЯ ПАРОЛЬ", true));
        
        yield return StartCoroutine(TypeLine(4, $"> ПОПЫТОК ОСТАЛОСЬ: {attemptsLeft}", true));

        yield return StartCoroutine(TypeLine(5, "", true));

        yield return StartCoroutine(DisplayPasswordOptions());

        yield return StartCoroutine(TypeLine(screenLines.Length - 1, "> ВВЕДИТЕ ПАРОЛЬ: ", false));

        isTyping = false;
        isBootComplete = true;
        passwordInput.interactable = true;
        submitButton.interactable = true;
        closeButton.interactable = true;
    }

    IEnumerator DisplayPasswordOptions()
    {
        int startLine = 6;
        
        for (int i = 0; i < Mathf.Min(3, availablePasswords.Count); i++)
        {
            if (startLine + i >= screenLines.Length - 1) break;
            
            string maskedPassword = MaskPassword(availablePasswords[i]);
            string line = $"> {maskedPassword}";
            
            yield return StartCoroutine(TypeLine(startLine + i, line, true));
            yield return new WaitForSeconds(0.05f);
        }
        
        if (startLine + 3 < screenLines.Length - 1)
        {
            yield return StartCoroutine(TypeLine(startLine + 3, "", true));
        }
    }

    /// <summary>
    /// A word of three letters or fewer stays fully visible, because removals stop once the index
    /// list is empty.
    /// </summary>
    string MaskPassword(string password)
    {
        char[] chars = password.ToCharArray();
    
        // This many random indices leave the list and stay visible; every remaining index is
        // masked. Example: a 9-letter word keeps 4 visible and masks 5; a 4-letter word keeps 3.
        int lettersToShow = Mathf.Max(3, password.Length / 2);
    
        List<int> availableIndices = new List<int>();
        for (int i = 0; i < chars.Length; i++)
        {
            availableIndices.Add(i);
        }
    
        for (int i = 0; i < lettersToShow; i++)
        {
            if (availableIndices.Count > 0)
            {
                int randomIndex = Random.Range(0, availableIndices.Count);
                availableIndices.RemoveAt(randomIndex);
            }
        }
    
        foreach (int index in availableIndices)
        {
            chars[index] = '*';
        }
    
        return new string(chars);
    }

    /// <summary>
    /// Appends one character every typeDelay seconds and plays the type sound for each. An
    /// out-of-range index types nothing. Empty text with clearLine only blanks the line.
    /// </summary>
    IEnumerator TypeLine(int lineIndex, string text, bool clearLine)
    {
        if (lineIndex >= screenLines.Length) yield break;
        
        if (clearLine)
        {
            screenLines[lineIndex].text = "";
        }
        
        for (int i = 0; i < text.Length; i++)
        {
            screenLines[lineIndex].text += text[i];
            PlayTypeSound();
            yield return new WaitForSeconds(typeDelay);
        }
    }

    /// <summary>
    /// The guard blocks a second submission while text is being typed or the success sequence runs.
    /// Upper-casing lets a lower-case entry match the dictionary.
    /// </summary>
    public void SubmitPassword()
    {
        if (isTyping || isHackInProgress)
            return;
        
        string enteredPassword = passwordInput.text.Trim().ToUpper();

        if (string.IsNullOrEmpty(enteredPassword))
        {
            StartCoroutine(ShowMessage("> ОШИБКА: ПАРОЛЬ НЕ ВВЕДЕН", Color.yellow));
            return;
        }
        
        StartCoroutine(ProcessPassword(enteredPassword));
    }

    /// <summary>
    /// The guess is echoed after the prompt, and the hint panel is updated before the result is
    /// known.
    /// </summary>
    IEnumerator ProcessPassword(string enteredPassword)
    {
        isTyping = true;
        passwordInput.interactable = false;
        submitButton.interactable = false;

        string currentLastLine = screenLines[screenLines.Length - 1].text;
        screenLines[screenLines.Length - 1].text = currentLastLine + enteredPassword;
        yield return new WaitForSeconds(0.3f);

        ShowSimpleHints(enteredPassword, correctPassword);

        if (enteredPassword == correctPassword)
        {
            PlaySound(accessGrantedSound);
            isHackInProgress = true;
            closeButton.interactable = false;
            yield return StartCoroutine(HackSuccessful());
        }
        else
        {
            PlaySound(accessDeniedSound);
            // The counter drops before HackFailed so that the attempts line shows the new value.
            attemptsLeft--;

            string hint = GetSimpleHint(enteredPassword, correctPassword);
            yield return StartCoroutine(ShowMessage($"> {hint}", Color.yellow));
            yield return new WaitForSeconds(0.3f);

            yield return StartCoroutine(HackFailed(enteredPassword));
        }

        isTyping = false;
    }

    /// <summary>
    /// Thresholds scale with the secret's length. For a six-letter secret, 5 matches reach 4.8 and
    /// count as almost guessed, while 3 matches reach 3.0 and count as half.
    /// </summary>
    void ShowSimpleHints(string enteredPassword, string correctPassword)
    {
        if (hintText == null) return;

        int matchingChars = CountMatchingChars(enteredPassword, correctPassword);

        string hint = "🔍 Подсказка:\n";
        hint += $"Угадано букв: {matchingChars}\n";
        hint += $"Из {correctPassword.Length}\n\n";

        if (matchingChars == correctPassword.Length)
        {
            hint += "<color=green>🎉 ВСЕ БУКВЫ УГАДАНЫ!</color>";
        }
        else if (matchingChars >= correctPassword.Length * 0.8f)
        {
            hint += "<color=green>🔥 Почти угадал!</color>";
        }
        else if (matchingChars >= correctPassword.Length * 0.5f)
        {
            hint += "<color=yellow>💚 Половина угадана!</color>";
        }
        else if (matchingChars > 0)
        {
            hint += "<color=orange>💙 Есть совпадения</color>";
        }
        else
        {
            hint += "<color=red>❄️ Совпадений нет</color>";
        }

        hintText.text = hint;
    }

    /// <summary>
    /// Dividing by the longer length makes extra or missing letters lower the score. With 5
    /// positional matches, a 6-letter guess scores 0.83 and gets the top hint, but an 8-letter
    /// guess scores 0.625 and gets the second one. The guess is never empty here, so the divisor is
    /// never zero.
    /// </summary>
    string GetSimpleHint(string wrongPassword, string correctPassword)
    {
        int matchingChars = CountMatchingChars(wrongPassword, correctPassword);
        int maxLength = Mathf.Max(wrongPassword.Length, correctPassword.Length);

        float matchPercentage = (float)matchingChars / maxLength;

        if (matchPercentage >= 0.8f) return "🔥 ОЧЕНЬ ГОРЯЧО! Почти угадал!";
        if (matchPercentage >= 0.6f) return "🔥 Горячо! Очень близко!";
        if (matchPercentage >= 0.4f) return "💚 Тепло! Хорошая попытка!";
        if (matchPercentage >= 0.2f) return "💙 Прохладно - попробуй другой";
        return "❄️ Холодно - совсем не то";
    }

    /// <summary>
    /// Setting waspsDeactivated lets CloseTerminal proceed even while isHackInProgress is still
    /// true. Closing is re-enabled after 1.5 s, and the terminal closes by itself 2 s later.
    /// </summary>
    IEnumerator HackSuccessful()
    {
        for (int i = 0; i < screenLines.Length; i++)
        {
            screenLines[i].text = "";
        }
        
        yield return StartCoroutine(TypeLine(0, "> ДОСТУП РАЗРЕШЕН", true));
        yield return new WaitForSeconds(0.2f);
        
        yield return StartCoroutine(TypeLine(1, "> СИСТЕМА ОС: АКТИВИРОВАНА", true));
        yield return StartCoroutine(TypeLine(2, "> ОТКЛЮЧЕНИЕ ОС...", true));
        yield return new WaitForSeconds(0.5f);

        DeactivateAllWasps();
        waspsDeactivated = true;

        yield return StartCoroutine(TypeLine(3, "> ДЕАКТИВАЦИЯ ВЫПОЛНЕНА", true));
        yield return StartCoroutine(TypeLine(4, "> ВСЕ ОСЫ ОТКЛЮЧЕНЫ", true));
        yield return StartCoroutine(TypeLine(5, "> МИССИЯ ВЫПОЛНЕНА", true));
        
        yield return new WaitForSeconds(1.5f);

        isHackInProgress = false;
        closeButton.interactable = true;
        yield return new WaitForSeconds(2f);
        CloseTerminal();
    }

    /// <summary>
    /// The attempts line is found by its prefix; if no line starts with it, the count is not
    /// redrawn. At zero, input is locked and the terminal closes after 2 s. Otherwise input is
    /// re-enabled and the prompt line is reset.
    /// </summary>
    IEnumerator HackFailed(string wrongPassword)
    {
        yield return StartCoroutine(ShowMessage($"> ДОСТУП ЗАПРЕЩЕН", Color.red));
        yield return new WaitForSeconds(0.3f);

        for (int i = 0; i < screenLines.Length; i++)
        {
            if (screenLines[i].text.StartsWith("> ПОПЫТОК ОСТАЛОСЬ:"))
            {
                screenLines[i].text = $"> ПОПЫТОК ОСТАЛОСЬ: {attemptsLeft}";
                break;
            }
        }

        if (attemptsLeft <= 0)
        {
            yield return StartCoroutine(ShowMessage($"> ТЕРМИНАЛ ЗАБЛОКИРОВАН", Color.red));

            submitButton.interactable = false;
            passwordInput.interactable = false;
            
            if (hintText != null)
            {
                hintText.text = "❌ Терминал заблокирован";
            }
            
            yield return new WaitForSeconds(2f);
            CloseTerminal();
        }
        else
        {
            passwordInput.text = "";
            passwordInput.interactable = true;
            submitButton.interactable = true;
            closeButton.interactable = true;

            screenLines[screenLines.Length - 1].text = "> ВВЕДИТЕ ПАРОЛЬ: ";
        }
    }

    /// <summary>
    /// Compares by position and only over the shorter length, so "ABCD" against "ABXDE" gives 3.
    /// </summary>
    int CountMatchingChars(string str1, string str2)
    {
        int matches = 0;
        int minLength = Mathf.Min(str1.Length, str2.Length);

        for (int i = 0; i < minLength; i++)
        {
            if (str1[i] == str2[i])
                matches++;
        }

        return matches;
    }

    /// <summary>
    /// Borrows the prompt line. After 1 s it restores the text captured at the start and resets the
    /// colour to white, overwriting anything written to that line in the meantime.
    /// </summary>
    IEnumerator ShowMessage(string message, Color color)
    {
        string originalLastLine = screenLines[screenLines.Length - 1].text;
        
        screenLines[screenLines.Length - 1].text = "";

        screenLines[screenLines.Length - 1].color = color;
        
        yield return StartCoroutine(TypeLine(screenLines.Length - 1, message, false));
        
        yield return new WaitForSeconds(1f);

        screenLines[screenLines.Length - 1].text = originalLastLine;
        screenLines[screenLines.Length - 1].color = Color.white;
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects. The logged count includes tagged objects
    /// that have no WaspMove.
    /// </summary>
    void DeactivateAllWasps()
    {
        GameObject[] waspObjects = GameObject.FindGameObjectsWithTag("Wasp");

        foreach (GameObject wasp in waspObjects)
        {
            WaspMove waspMove = wasp.GetComponent<WaspMove>();
            if (waspMove != null)
            {
                waspMove.DeactivateWasp();
            }
        }

        Debug.Log($"✅ Отключено {waspObjects.Length} ос");
    }

    /// <summary>
    /// Refuses during boot, and during the success sequence until the wasps are off; otherwise it
    /// asks the first Hero found to close the remote. The puzzle state itself is not reset here.
    /// </summary>
    void CloseTerminal()
    {
        if (!isBootComplete)
        {
            Debug.Log("⚠️ Нельзя закрыть терминал во время загрузки!");
            return;
        }

        if (isHackInProgress && !waspsDeactivated)
        {
            Debug.Log("⚠️ Нельзя закрыть терминал до отключения ос!");
            return;
        }

        Hero player = FindObjectOfType<Hero>();
        if (player != null)
        {
            player.CloseRemote();
        }
    }
    void PlayTypeSound()
    {
        if (audioSource != null && typeSound != null)
            audioSource.PlayOneShot(typeSound);
    }

    void PlaySound(AudioClip clip)
    {
        if (audioSource != null && clip != null)
            audioSource.PlayOneShot(clip);
    }

    /// <summary>
    /// Coroutines stop first so that an old boot or message sequence cannot keep writing into the
    /// cleared lines. attemptsLeft and the secret are renewed by InitializeTerminal.
    /// </summary>
    public void ResetPuzzle()
    {
        StopAllCoroutines();
        isHackInProgress = false;
        waspsDeactivated = false;
        isBootComplete = false;

        if (hintText != null)
        {
            hintText.text = "Введите пароль чтобы увидеть подсказки";
        }

        foreach (TMP_Text screenLine in screenLines)
        {
            if (screenLine != null)
            {
                screenLine.text = "";
            }
        }

        InitializeTerminal();
    }

    /// <summary>
    /// Passes the request on only after boot or wasp deactivation; CloseTerminal then applies its
    /// own checks.
    /// </summary>
    public void ForceCloseTerminal()
    {
        if (waspsDeactivated || isBootComplete)
        {
            CloseTerminal();
        }
    }
}
