/*
 * Runs a fill-in-the-blank quiz on a C# snippet. Start shows the snippet and labels each button
 * with one option, and a click passes that option's text to CheckAnswer. An exact match shows the
 * completed line in green and tells the computer given to SetConnectedComputer to run its action
 * and mark itself solved. Any other option shows its own explanation, and ClosePanel hides the
 * panel, resets the time scale and shows the interaction prompt again.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ErrorScript : MonoBehaviour
{
    public TMP_Text interactionText;
    public TMP_Text codeText;
    public Button[] optionButtons;
    public TMP_Text feedbackText;
    public GameObject codeErrorPanel;

    private IComputer connectedComputer;

    private string errorCode = @"using UnityEngine;

public class WallDisabler : MonoBehaviour
{
    public GameObject wall;
    
    void Start()
    {
        if (wall != null)
        {
            wall.SetActive(???);
        }
    }
}";

    private string[] options = new string[] {
        "\"false\"",
        "\"true\"",
        "wall.activeSelf",
        "wall.name == \"Wall\""
    };

    private string correctAnswer = "\"false\"";

    void Start()
    {
        codeText.text = errorCode;

        // Buttons are matched to options by position, so at most four buttons can be wired, and
        // each needs a legacy UI Text child.
        for (int i = 0; i < optionButtons.Length; i++)
        {
            // Copying i gives each lambda its own index; with the shared loop variable, every
            // click would read options at the final i.
            int index = i;
            optionButtons[i].GetComponentInChildren<Text>().text = options[i];
            optionButtons[i].onClick.AddListener(() => CheckAnswer(options[index]));
        }
    }
    public void SetConnectedComputer(IComputer computer)
    {
        connectedComputer = computer;
    }
    public void CheckAnswer(string selectedOption)
    {
        // The comparison is exact string equality with the option text, quotes included, so the
        // correct button must carry exactly the text of correctAnswer.
        if (selectedOption == correctAnswer)
        {
            feedbackText.text = "Правильно! SetActive(false) - метод, который выключает игровой объект.";
            string correctedCode = errorCode.Replace("wall.SetActive(???);", "<color=#00FF00>wall.SetActive(false);</color>");
            codeText.text = correctedCode;

            // Without a connected computer the answer still shows as correct, but no action runs.
            if (connectedComputer != null)
            {
                connectedComputer.ExecutePlatformAction();
                connectedComputer.MarkAsSolved();
            }
        }
        else
        {
            switch (selectedOption)
            {
                case "\"true\"":
                    feedbackText.text = "Неверно! SetActive(true) - метод, который включает игровой объект, а нам нужно выключить стену";
                    break;
                case "wall.activeSelf":
                    feedbackText.text = "Неверно! wall.activeSelf - это свойство, которое возвращает текущее состояние активности объекта (true или false)";
                    break;
                case "wall.name == \"Wall\"":
                    feedbackText.text = "Неверно! wall.name == \"Wall\" - это сравнение, которое проверяет, равно ли имя объекта Wall";
                    break;
                default:
                    feedbackText.text = "Неверно! Метод SetActive() требует логическое значение - false чтобы выключить стену";
                    break;
            }
        }
    }

    public void ClosePanel()
    {
        Time.timeScale = 1f;
        codeErrorPanel.SetActive(false);
        if (connectedComputer != null)
        {
            connectedComputer.OnPanelClosed();
        }

        if (interactionText != null)
        {
            interactionText.gameObject.SetActive(true);
        }
    }
}
