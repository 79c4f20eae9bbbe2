using UnityEngine;

/// <summary>
/// Platform that moves right by distance and back once its horizontal movement is activated, and up
/// by height and back once its vertical movement is; both at once when both are.
/// </summary>
public class MovingPlatform : MonoBehaviour
{
    public float speed = 2f;
    public float distance = 3f;
    public float height = 3f;

    private Vector3 startPos;
    private bool movingRight = true;
    private bool movingUp = true;
    private bool horizontalActive = false;
    private bool verticalActive = false;

    void Start()
    {
        startPos = transform.position;
    }

    void Update()
    {
        if (horizontalActive)
        {
            movingRight = Move(Vector3.right, transform.position.x - startPos.x, distance, movingRight);
        }

        if (verticalActive)
        {
            movingUp = Move(Vector3.up, transform.position.y - startPos.y, height, movingUp);
        }
    }

    /// <summary>
    /// One frame along the axis: forward until the offset from the start passes range, then back
    /// until it drops below the start. Returns the direction for the next frame.
    /// </summary>
    private bool Move(Vector3 axis, float offset, float range, bool forward)
    {
        float step = (forward ? speed : -speed) * Time.deltaTime;
        transform.Translate(axis * step);
        offset += step;

        if (forward && offset > range)
        {
            return false;
        }
        if (!forward && offset < 0)
        {
            return true;
        }
        return forward;
    }

    public void ActivateHorizontalMovement()
    {
        horizontalActive = true;
    }

    public void ActivateVerticalMovement()
    {
        verticalActive = true;
    }
}
