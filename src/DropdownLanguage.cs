/*
 * Keeps the chosen language index in PlayerPrefs under "language". Start restores the saved index
 * into the Dropdown, and each change saves the index and reloads a scene.
 */
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class DropdownLanguage : MonoBehaviour
{
    public int language;
    

    public Dropdown dropdown;
    void Start()
    {
        int index = PlayerPrefs.GetInt("language", 0);
        // The value is set before AddListener, so restoring it does not run OnDropdownValueChanged
        // and does not reload the scene.
        dropdown.value = index;

        // The listener below is attached to the Dropdown on this same GameObject.
        dropdown = GetComponent<Dropdown>();

        dropdown.onValueChanged.AddListener(OnDropdownValueChanged);

    }

    public void OnDropdownValueChanged(int index)
    {
       // Throws if index is outside the option list; the text is used only for logging.
       string selected = dropdown.options[index].text;

        Debug.Log($"������ ������� {index}: {selected}");

        // Example: index 1 stores 1 under "language" and loads SampleScene; cases 0 and 2 differ
        // only in the stored number.
        switch (index)
        { 
        case 0:
                Debug.Log("������� ����� 1");
                language = 0;
                PlayerPrefs.SetInt("language", language);
                SceneManager.LoadScene("SampleScene"); 
             break;
        case 1:
                Debug.Log("������� ����� 2");
                language = 1;
                PlayerPrefs.SetInt("language", language);
                SceneManager.LoadScene("SampleScene");
                
                break;

        case 2:
                Debug.Log("������� ����� 3");
                language = 2;
                PlayerPrefs.SetInt("language", language);
                SceneManager.LoadScene("SampleScene");
                break;
        }

        // Saves the index again and flushes to disk; only an index the switch does not handle
        // reloads the active scene, so the SampleScene load above stands.
        PlayerPrefs.SetInt("language", index);
        PlayerPrefs.Save();
        if (index > 2)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    void OnDestroy()
    {
        // Unsubscribes from the same Dropdown that Start subscribed to.
        dropdown.onValueChanged.RemoveListener(OnDropdownValueChanged);
    }
}
