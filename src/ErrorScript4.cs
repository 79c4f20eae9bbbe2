/*
 * Runs a quiz on a snippet that reverses a moving platform at its right edge. Clicking the option
 * false shows it in green and triggers the connected computer's action and solved mark. Every
 * wrong option gets the same message, and ClosePanel resets the time scale, hides the panel and
 * notifies the computer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ErrorScript4 : MonoBehaviour
{
    public TMP_Text codeText;
    public Button[] optionButtons;
    public TMP_Text feedbackText;
    public GameObject codeErrorPanel;

    private IComputer connectedComputer;

    private string errorCode = @"void Update()
{
    if (movingRight)
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime);
        if (transform.position.x > startPos.x + distance)
        {
            movingRight = ???;
        }
    }
}";

    private string[] options = new string[] {
        "false",
        "true",
        "!movingRight",
        "0"
    };

    private string correctAnswer = "false";

    void Start()
    {
        codeText.text = errorCode;

        for (int i = 0; i < optionButtons.Length; i++)
        {
            int index = i;
            optionButtons[i].GetComponentInChildren<Text>().text = options[i];
            // Each button needs a legacy UI Text child, and optionButtons must not outnumber the
            // four options.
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
            feedbackText.text = "Правильно! Платформа развернется когда достигнет границы";
            // Replace swaps every ??? in the snippet; the snippet has one, so only the assignment
            // changes.
            codeText.text = errorCode.Replace("???", "<color=green>false</color>");
            if (connectedComputer != null)
            {
                connectedComputer.ExecutePlatformAction();
                connectedComputer.MarkAsSolved();
            }

        }
        else
        {
            feedbackText.text = "Неверно! Нужно установить false чтобы платформа повернула";
        }
    }

    public void ClosePanel()
    {
        Time.timeScale = 1f;
        codeErrorPanel.SetActive(false);
        connectedComputer?.OnPanelClosed();
    }
}
