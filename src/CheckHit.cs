/*
 * Turns a player's contact with the obstacle of its own colour into a game over. It calls
 * Ctrl.GameOver, vibrates twice 0.4 s apart when vibration is enabled, and flashes the player's
 * body, its head and the hit obstacle red.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class CheckHit : MonoBehaviour
{
    public bool isWhite;


    public Renderer rer;
    public Renderer headRenderer;

    private Material m;
    private Material headM;

    /// <summary>
    /// Renderer.material gives each renderer its own material instance, so the red flash affects
    /// only this player.
    /// </summary>
    private void Start()
    {
        m = rer.material;
        headM = headRenderer.material;
    }

    void OnTriggerEnter(Collider other)
    {
        // isWhite picks which tag is fatal: the black player dies on obstacleBlack, the white
        // player on obstacleWhite.
        if (!isWhite)
        {
            if (other.tag == "obstacleBlack")
            {
                GameOver(other);
            }
              
        }
        else
        {
            if (other.tag == "obstacleWhite")
            {
                GameOver(other);
            }
        }
    }

    void GameOver(Collider other)
    {
        // Ctrl.GameOver sets gaming to false, so later contacts during the ending return here.
        if (!DataBus.Instance.gaming)
            return;

        Ctrl.Instance.GameOver();
        if (DataBus.Instance.IsVibrate)
        {
            Vibration.Vibrate(20);
            StartCoroutine(VibrateAgain());
        }

        // Original colours are captured before tweening so the OnComplete fade can return to them.
        var c = m.color;
        var headC = headM.color;

        // These tweens are created after Ctrl.GameOver has called DOTween.PauseAll, so that pause
        // does not stop them; the red tween runs three loops, then fades back over 0.2 s.
        m.DOColor(Color.red, 0.2f).OnComplete(delegate
        {
            m.DOColor(c, 0.2f);
        }).SetLoops(3);

        headM.DOColor(Color.red, 0.2f).OnComplete(delegate
        {
            headM.DOColor(headC, 0.2f);
        }).SetLoops(3);

        Material obsM = other.GetComponent<Renderer>().material;
        var obsC = obsM.color;

        obsM.DOColor(Color.red, 0.2f).OnComplete(delegate
        {
            obsM.DOColor(obsC, 0.2f);
        }).SetLoops(3);

    }

    IEnumerator VibrateAgain()
    {
        yield return new WaitForSeconds(0.4f);
        Vibration.Vibrate(20);
    }
}
