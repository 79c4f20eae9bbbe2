/*
 * Gives the player a remote menu on contact. When a Player-tagged collider with Hero arrives and
 * Hero has no remote, the component builds the menu from remotePrefab under a canvas. It then
 * stores the menu on Hero, sets hasRemote and destroys the pickup. A player who already has a
 * remote leaves the pickup in place.
 */
using UnityEngine;

public class RemotePickup : MonoBehaviour
{
    [Header("Remote Settings")]
    public GameObject remotePrefab; 
    
    void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("Trigger entered with: " + collision.gameObject.name + " (Tag: " + collision.gameObject.tag + ")");
        
        if (collision.CompareTag("Player"))
        {
            Debug.Log("Player detected in trigger!");
            
            // GetComponent searches the collider's own object, so Hero must sit on the same object
            // as the collider.
            Hero playerScript = collision.GetComponent<Hero>();
            if (playerScript != null)
            {
                Debug.Log("Hero component found!");
                
                if (!playerScript.hasRemote)
                {
                    Debug.Log("Player doesn't have remote - giving remote...");
                    
                    // FindObjectOfType returns any one active Canvas. If none exists, a
                    // screen-space overlay canvas with a scaler and raycaster is built so the UI
                    // prefab renders and receives clicks.
                    Canvas targetCanvas = FindObjectOfType<Canvas>();
                    if (targetCanvas == null)
                    {
                        Debug.Log("No Canvas found, creating new one...");
                        GameObject canvasObj = new GameObject("RemoteCanvas");
                        targetCanvas = canvasObj.AddComponent<Canvas>();
                        targetCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                        canvasObj.AddComponent<UnityEngine.UI.CanvasScaler>();
                        canvasObj.AddComponent<UnityEngine.UI.GraphicRaycaster>();
                    }
                    else
                    {
                        Debug.Log("Canvas found: " + targetCanvas.name);
                    }
                    
                    if (remotePrefab != null)
                    {
                        GameObject remoteInstance = Instantiate(remotePrefab, targetCanvas.transform);
                        Debug.Log("Remote instance created: " + remoteInstance.name);
                        
                        RectTransform rectTransform = remoteInstance.GetComponent<RectTransform>();
                        if (rectTransform != null)
                        {
                            // Zero places the menu at its anchors, which for a centre-anchored
                            // prefab is the middle of the screen.
                            rectTransform.anchoredPosition = Vector2.zero;
                        }
                        
                        playerScript.remoteMenu = remoteInstance;
                        playerScript.hasRemote = true;
                        // The menu starts hidden, and Hero keeps the reference to show it later.
                        remoteInstance.SetActive(false);
                        
                        Debug.Log("Remote given to player! hasRemote = " + playerScript.hasRemote);
                    }
                    else
                    {
                        Debug.LogError("RemotePrefab is null!");
                    }
                    
                    Destroy(gameObject);
                }
                else
                {
                    Debug.Log("Player already has remote");
                }
            }
            else
            {
                Debug.LogError("Hero component not found on player!");
            }
        }
    }
}
