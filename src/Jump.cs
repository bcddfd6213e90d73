using UnityEngine;

/// <summary>
/// Jumps a player in an arc of height (negative for the bottom player) over duration seconds, at
/// DataBus.JumpSpeed, and lands it where it began.
/// </summary>
public class Jump : MonoBehaviour
{
    public float height = 2f;
    public float duration = 0.5f;

    bool jumping;
    bool paused;
    float time;
    float groundY;

    public void StartJump()
    {
        // A tap while in the air is ignored.
        if (jumping)
            return;
        jumping = true;
        time = 0;
        groundY = transform.position.y;
    }

    void Update()
    {
        if (!jumping || paused)
            return;

        time += Time.deltaTime * DataBus.Instance.JumpSpeed;
        float k = System.Math.Min(time / duration, 1f);
        Vector3 p = transform.position;
        p.y = groundY + height * 4 * k * (1 - k);
        transform.position = p;
        if (k >= 1)
            jumping = false;
    }

    public void PauseAnimation()
    {
        paused = true;
    }

    public void ContinueAnimation()
    {
        paused = false;
    }
}
