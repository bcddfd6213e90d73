/*
 * Pulses a button between 0.95 and 1.05 scale with DOTween until gaming becomes true; isScaling
 * stops a second StartScaling from starting a parallel loop.
 */
using DG.Tweening;
using UnityEngine;

public class BtnScaling : MonoBehaviour
{

    bool isScaling;
    public void StartScaling()
    {
        if (!isScaling)
        {
            isScaling = true;
            Scaling();
        }
    }


    void Scaling()
    {
        transform.DOScale(0.95f, 0.4f).SetEase(Ease.OutQuad).OnComplete(delegate 
        {
            transform.DOScale(1.05f, 0.4f).SetEase(Ease.InQuad).OnComplete(delegate
            {
                // Checked only after a full 0.8 s cycle, so the pulse stops at scale 1.05.
                if (DataBus.Instance.gaming)
                    isScaling = false;
                else
                    Scaling();
            });

        });
    }

}
