/*
 * Slides a UI panel between two world positions with DOTween. Start places it at hideLocation, and
 * Show, Hide and MoveToPos each tween it over one second with an OutExpo ease.
 */
using UnityEngine;
using DG.Tweening;

public class UIBaseSH : MonoBehaviour {

    // Adjust these two locations to set the location of UIPage.
    public Vector3 primaryLocation;
    public Vector3 hideLocation;

    virtual public void Show()
    {
        this.transform.DOMove( this.primaryLocation , 1.0f  ).SetEase( Ease.OutExpo );
    }

    virtual public void Hide()
    {
       this.transform.DOMove( this.hideLocation , 1.0f ).SetEase( Ease.OutExpo );
    }


    virtual public void MoveToPos(Vector3 pos)
    {
        this.transform.DOMove( pos , 1.0f ).SetEase( Ease.OutExpo );
    }


    void Start()
    {
        // Starting hidden means the panel's first Show slides it in rather than appearing in
        // place.
        this.transform.position = this.hideLocation;
    }
}
