/*
 * Runs a quiz on a spawner snippet whose creation call is blank. Start shows the snippet and
 * labels the buttons, and choosing Instantiate shows it in green and triggers the connected
 * computer's action and solved mark. The three wrong options each get their own explanation, and
 * ClosePanel resets the time scale, hides the panel and notifies the computer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ErrorScript6 : MonoBehaviour
{
    public TMP_Text codeText;
    public Button[] optionButtons;
    public TMP_Text feedbackText;
    public GameObject codeErrorPanel;

    private IComputer connectedComputer;

    private string errorCode = @"using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public GameObject objectToSpawn;
    public Transform spawnPoint;
    
    void Start()
    {
        if (objectToSpawn != null && spawnPoint != null)
        {
            ???(objectToSpawn, spawnPoint.position, Quaternion.identity);
        }
    }
}";

    private string[] options = new string[] {
        "CreateObject",
        "Instantiate",
        "Spawn",
        "MakeNew"
    };

    private string correctAnswer = "Instantiate";

    void Start()
    {
        codeText.text = errorCode;

        // Buttons take options by position, so at most four can be wired, each with a legacy UI
        // Text child.
        for (int i = 0; i < optionButtons.Length; i++)
        {
            // The copy gives each lambda its own index instead of the loop variable's final value.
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
        if (selectedOption == correctAnswer)
        {
            feedbackText.text = "Правильно! Instantiate создает новый экземпляр объекта в игре";
            // Replace swaps every ??? in the snippet; it holds one, at the start of the creation
            // call.
            codeText.text = errorCode.Replace("???", "<color=green>Instantiate</color>");

            // Without a connected computer the answer shows as correct, but nothing else changes.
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
                case "CreateObject":
                    feedbackText.text = "Неверно! CreateObject не является стандартным методом Unity";
                    break;
                case "Spawn":
                    feedbackText.text = "Неверно! Spawn часто используется в играх, но в Unity это Instantiate";
                    break;
                case "MakeNew":
                    feedbackText.text = "Неверно! MakeNew не является методом для создания объектов";
                    break;
                default:
                    feedbackText.text = "Неверно! Нужно использовать метод создания объектов Unity";
                    break;
            }
        }
    }

    public void ClosePanel()
    {
        Time.timeScale = 1f;
        codeErrorPanel.SetActive(false);
        connectedComputer?.OnPanelClosed();
    }
}
