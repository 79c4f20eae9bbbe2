using UnityEngine;

/// <summary>
/// Platform that stays still until ActivateMovement, then rises by height above its start and comes
/// back down, again and again.
/// </summary>
public class MovingPlatformVertical : MonoBehaviour
{
    public float speed = 2f;
    public float height = 3f;

    private Vector3 startPos;
    private bool movingUp = true;
    private bool isMoving = false;

    void Start()
    {
        startPos = transform.position;
    }

    void Update()
    {
        if (!isMoving) return;

        if (movingUp)
        {
            transform.Translate(Vector3.up * speed * Time.deltaTime);
            if (transform.position.y > startPos.y + height)
            {
                movingUp = false;
            }
        }
        else
        {
            transform.Translate(Vector3.down * speed * Time.deltaTime);
            if (transform.position.y < startPos.y)
            {
                movingUp = true;
            }
        }
    }

    public void ActivateMovement()
    {
        isMoving = true;
    }
}
