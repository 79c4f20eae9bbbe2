/*
 * Runs a quiz on a snippet that turns a rising platform back at its top. Choosing false shows the
 * answer in green and calls ExecuteSecondAction on the connected computer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ErrorScript5 : MonoBehaviour
{
    public TMP_Text codeText;
    public Button[] optionButtons;
    public TMP_Text feedbackText;
    public GameObject codeErrorPanel;

    private IComputer connectedComputer;

    private string errorCode = @"void Update()
{
    if (movingUp)
    {
        transform.Translate(Vector3.up * speed * Time.deltaTime);
        if (transform.position.y > startPos.y + height)
        {
            movingUp = ???;
        }
    }
}";

    private string[] options = new string[] {
        "false",
        "true",
        "!movingUp",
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
            // The copied index binds each click to its own option text.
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
            feedbackText.text = "Правильно! Платформа начнет двигаться вниз когда достигнет верхней границы";
            // Every ??? is replaced; the snippet holds only one.
            codeText.text = errorCode.Replace("???", "<color=green>false</color>");

            if (connectedComputer != null)
            {
                // Unlike the other quizzes, this one calls ExecuteSecondAction and not
                // MarkAsSolved, so each further correct click runs the action again.
                connectedComputer.ExecuteSecondAction();
            }

        }
        else
        {
            feedbackText.text = "Неверно! Нужно установить false чтобы платформа пошла вниз";
        }
    }

    public void ClosePanel()
    {
        // Resets the time scale and hides the panel before notifying the computer, if one is
        // connected.
        Time.timeScale = 1f;
        codeErrorPanel.SetActive(false);
        connectedComputer?.OnPanelClosed();
    }
}
