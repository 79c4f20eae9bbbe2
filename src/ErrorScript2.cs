/*
 * Runs a quiz on a platform-moving snippet whose MoveTowards target is blank. Start fills the code
 * text and button labels, and CheckAnswer compares the clicked option with pointA.position. A
 * match shows the whole line in green and triggers the connected computer's action and solved
 * mark. Wrong options each get their own explanation, and ClosePanel resets the time scale, hides
 * the panel, notifies the computer and shows the interaction prompt.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ErrorScript2 : MonoBehaviour
{
    public TMP_Text interactionText;
    public TMP_Text codeText;
    public Button[] optionButtons;
    public TMP_Text feedbackText;
    public GameObject codeErrorPanel;

    private IComputer connectedComputer;

    private string errorCode = @"using UnityEngine;

public class PlatformMover : MonoBehaviour
{
    public float speed = 2f;
    public Transform pointA;
    public Transform pointB;
    
    void Update()
    {
        transform.position = Vector3.MoveTowards(transform.position, ??? , speed * Time.deltaTime);
    }
}";

    private string[] options = new string[] {
        "pointB.position",
        "Vector3.zero",
        "pointA.position",
        "transform.position"
    };

    private string correctAnswer = "pointA.position";

    void Start()
    {
        codeText.text = errorCode;

        // Each button needs a legacy UI Text child, and there must be no more buttons than the
        // four options.
        for (int i = 0; i < optionButtons.Length; i++)
        {
            // The copied index keeps each lambda bound to its own option rather than to the loop
            // variable's last value.
            int index = i;
            optionButtons[i].GetComponentInChildren<Text>().text = options[i];
            optionButtons[i].onClick.AddListener(() => CheckAnswer(options[index]));
        }
    }
    //Присоединение к компьютерному объекту
    public void SetConnectedComputer(IComputer computer)
    {
        connectedComputer = computer;
    }
    public void CheckAnswer(string selectedOption)
    {
        if (selectedOption == correctAnswer)
        {
            feedbackText.text = "Правильно! Метод MoveTowards() требует указания целевой позиции.\n" +
                              "pointA.position - это позиция первой точки, к которой должна двигаться платформа.";
            // The search string must match errorCode character for character, including the spaces
            // around ???; otherwise Replace returns the snippet unchanged and the blank stays
            // visible.
            string correctedCode = errorCode.Replace("transform.position = Vector3.MoveTowards(transform.position, ??? , speed * Time.deltaTime);",
                "<color=#00FF00>transform.position = Vector3.MoveTowards(transform.position, pointA.position, speed * Time.deltaTime);</color>");
            codeText.text = correctedCode;

            // A null computer skips the action, so the answer can show as correct without any
            // effect in the level.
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
                case "pointB.position":
                    feedbackText.text = "Неверно! pointB.position - это позиция второй точки,\n" +
                                      "но в данном контексте нужно указать первую точку для начала движения.";
                    break;
                case "Vector3.zero":
                    feedbackText.text = "Неверно! Vector3.zero - это координаты (0,0,0),\n" +
                                      "платформа будет двигаться к центру сцены, а не к заданной точке.";
                    break;
                case "transform.position":
                    feedbackText.text = "Неверно! transform.position - это текущая позиция платформы.\n" +
                                      "Если указать её как цель, платформа не будет двигаться.";
                    break;
                // Reached only by option text outside the four listed, which the listeners added
                // in Start never send.
                default:
                    feedbackText.text = "Неверно! Нужно указать целевую позицию Vector3 для метода MoveTowards().";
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
