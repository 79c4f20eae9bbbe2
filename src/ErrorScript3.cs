/*
 * Runs a quiz on a spawning snippet whose Instantiate position is blank; the correct option is
 * spawnPoint.position, the last of the four. A correct click only rewrites the feedback and shows
 * the completed line in green, since there is no computer to notify. ClosePanel resets the time
 * scale, hides the panel and shows the interaction prompt.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ErrorScript3 : MonoBehaviour
{
    public TMP_Text interactionText;
    public TMP_Text codeText;
    public Button[] optionButtons;
    public TMP_Text feedbackText;
    public GameObject codeErrorPanel;

    private string errorCode = @"using UnityEngine;

public class PlatformSpawner : MonoBehaviour
{
    public GameObject platformPrefab;
    public Transform spawnPoint;

    void Start()
    {
        SpawnPlatform();
    }

    void SpawnPlatform()
    {
        Instantiate(platformPrefab, spawnPoint.???, Quaternion.identity);
    }
}";

    private string[] options = new string[] {
        "spawnPoint.rotation",
        "spawnPoint.localScale",
        "spawnPoint.transform",
        "spawnPoint.position"
    };

    private string correctAnswer = "spawnPoint.position";

    void Start()
    {
        codeText.text = errorCode;

        // Labels come from options by button position, so more than four buttons would run past
        // the array.
        for (int i = 0; i < optionButtons.Length; i++)
        {
            // Without this copy, every lambda would read the loop variable after the loop ends.
            int index = i;
            optionButtons[i].GetComponentInChildren<Text>().text = options[i];
            optionButtons[i].onClick.AddListener(() => CheckAnswer(options[index]));
        }

        // Indexes 0 to 3 are used directly here, so optionButtons needs at least four entries or
        // Start throws at this point.
        optionButtons[0].onClick.AddListener(() => CheckAnswer("spawnPoint.rotation"));
        optionButtons[1].onClick.AddListener(() => CheckAnswer("spawnPoint.localScale"));
        optionButtons[2].onClick.AddListener(() => CheckAnswer("spawnPoint.transform"));
        optionButtons[3].onClick.AddListener(() => CheckAnswer("spawnPoint.position"));
    }

    public void CheckAnswer(string selectedOption)
    {
        if (selectedOption == correctAnswer)
        {
            feedbackText.text = "Правильно! Метод Instantiate() требует Vector3 позицию, а не Transform.\n" +
                              "spawnPoint.position - это позиция точки спавна в виде Vector3.";
            // Only the exact line with spawnPoint.??? is replaced; if errorCode changes, this
            // search string must change with it or the green line never appears.
            string correctedCode = errorCode.Replace("Instantiate(platformPrefab, spawnPoint.???, Quaternion.identity);",
                "<color=#00FF00>Instantiate(platformPrefab, spawnPoint.position, Quaternion.identity);</color>");
            codeText.text = correctedCode;
        }
        else
        {
            switch (selectedOption)
            {
                case "spawnPoint.rotation":
                    feedbackText.text = "Неверно! spawnPoint.rotation - это вращение точки спавна,\n" +
                                      "а метод Instantiate() ожидает позицию (Vector3) для второго параметра.";
                    break;
                case "spawnPoint.localScale":
                    feedbackText.text = "Неверно! spawnPoint.localScale - это масштаб точки спавна,\n" +
                                      "но для создания объекта нужна его позиция в мире.";
                    break;
                case "spawnPoint.transform":
                    feedbackText.text = "Неверно! spawnPoint.transform - это сам Transform компонент,\n" +
                                      "а нужно указать конкретную позицию (position).";
                    break;
                // The default branch answers any other text passed to the public CheckAnswer.
                default:
                    feedbackText.text = "Неверно! Нужно указать позицию Vector3 для создания платформы.";
                    break;
            }
        }
    }

    public void ClosePanel()
    {
        Time.timeScale = 1f;
        codeErrorPanel.SetActive(false);
        // interactionText is not null-checked here, so it must be assigned before the panel is
        // closed.
        interactionText.gameObject.SetActive(true);
    }
}
