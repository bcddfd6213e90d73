using UnityEngine;

/// <summary>
/// Turns its object on and on once started.
/// </summary>
public class RotateLoop : MonoBehaviour
{
    public float speed = 30f;

    bool isRotating;

    public void StartRotate()
    {
        isRotating = true;
    }

    void Update()
    {
        if (isRotating)
            transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
