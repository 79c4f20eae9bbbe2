/*
 * Runs a quiz on a door snippet with a blank method before (false). Choosing SetActive shows it in
 * green and triggers the connected computer's action and solved mark, while every wrong option
 * shows one shared hint. ClosePanel resets the time scale, hides the panel and notifies the
 * computer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ErrorScript8 : MonoBehaviour
{
    public TMP_Text codeText;
    public Button[] optionButtons;
    public TMP_Text feedbackText;
    public GameObject codeErrorPanel;

    private IComputer connectedComputer;

    private string errorCode = @"using UnityEngine;

public class DoorController : MonoBehaviour
{
    public GameObject doorBarrier;
    
    public void OpenDoor()
    {
        // Убираем барьер двери
        doorBarrier.???(false);
    }
}";

    private string[] options = new string[] {
        "Remove",
        "Disable",
        "SetActive",
        "Hide"
    };

    private string correctAnswer = "SetActive";

    void Start()
    {
        codeText.text = errorCode;

        // Buttons take options by position, so no more than four buttons can be wired, each with a
        // legacy UI Text child.
        for (int i = 0; i < optionButtons.Length; i++)
        {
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
            feedbackText.text = "Правильно! SetActive(false) делает объект неактивным и невидимым";
            // The snippet's only ??? is replaced, giving doorBarrier.SetActive(false) in green.
            codeText.text = errorCode.Replace("???", "<color=green>SetActive</color>");

            // Nothing runs in the level when no computer is connected.
            if (connectedComputer != null)
            {
                connectedComputer.ExecutePlatformAction();
                connectedComputer.MarkAsSolved();
            }

        }
        else
        {
            feedbackText.text = "Неверно! Для отключения GameObject используется SetActive(false)";
        }
    }

    public void ClosePanel()
    {
        Time.timeScale = 1f;
        codeErrorPanel.SetActive(false);
        connectedComputer?.OnPanelClosed();
    }
}
