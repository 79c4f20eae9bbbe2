/*
 * Runs a quiz on a snippet that turns off a barrier with a blank method name. SetActive is
 * correct, and choosing it shows the name in green and triggers the connected computer's action
 * and solved mark. Other options get their own explanation, and ClosePanel resets the time scale,
 * hides the panel and notifies the computer.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ErrorScript7 : MonoBehaviour
{
    public TMP_Text codeText;
    public Button[] optionButtons;
    public TMP_Text feedbackText;
    public GameObject codeErrorPanel;

    private IComputer connectedComputer;

    private string errorCode = @"using UnityEngine;

public class BarrierRemover : MonoBehaviour
{
    public GameObject barrier;
    
    void Start()
    {
        if (barrier != null)
        {
            barrier.???(false);
        }
    }
}";

    private string[] options = new string[] {
        "SetState",
        "Activate",
        "SetActive",
        "Enable"
    };

    private string correctAnswer = "SetActive";

    void Start()
    {
        codeText.text = errorCode;

        // Buttons take options by position and each needs a legacy UI Text child; more than four
        // buttons would run past the array.
        for (int i = 0; i < optionButtons.Length; i++)
        {
            // Copying i keeps each click tied to its own option.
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
            feedbackText.text = "Правильно! SetActive(false) отключает игровой объект";
            // Only the single ??? before (false) is swapped, so the shown line reads
            // barrier.SetActive(false).
            codeText.text = errorCode.Replace("???", "<color=green>SetActive</color>");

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
                case "SetState":
                    feedbackText.text = "Неверно! SetState не является методом GameObject";
                    break;
                case "Activate":
                    feedbackText.text = "Неверно! Activate не является стандартным методом Unity";
                    break;
                case "Enable":
                    feedbackText.text = "Неверно! Enable используется для компонентов, а не для GameObject";
                    break;
                // Reached only by text outside the four options, since the Start listeners send
                // only those.
                default:
                    feedbackText.text = "Неверно! Нужно использовать метод для управления активностью объекта";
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
