/*
 * Groups the start, gameplay, ending, level-passed and theme panels so callers can show or hide
 * each screen with one call. Most methods forward to the Show or Hide tween of a UIBaseSH panel.
 * Showing the start or ending screen also starts the animations on its buttons and labels.
 * ShowEndingUI reads Ctrl.Instance.isPassedLevel to pick which buttons appear on the ending
 * screen.
 */
using UnityEngine;

public class UICtrl : MonoBehaviour {


    public UIBaseSH startUIBestScoreAndTitle;
    public UIBaseSH startUIBottomBtns;
    public BtnScaling startBtn;
    public RotateLoop bestScore;

    public UIBaseSH gameUIScoreAndLevel;

    public UIBaseSH endUIContinueAndRemoveAD;
    public GameObject extraLife;
    public GameObject videoImage;
    public GameObject next;
    public BtnScaling continueBtn;

    public UIBaseSH passedLevelUI;

    public GameObject themeUIBgBtn;
    public UIBaseSH themeGroup;

    public void ShowthemeUI()
    {
        // The background button is switched on together with the panel and off again in
        // HidethemeUI.
        this.themeUIBgBtn.SetActive(true);
        this.themeGroup.Show();
    }

    public void HidethemeUI()
    {
        this.themeUIBgBtn.SetActive(false);
        this.themeGroup.Hide();
    }

    public void ShowStartUI()
    {
        this.startUIBottomBtns.Show();
        this.startUIBestScoreAndTitle.Show();
        // Hiding the start screen leaves these animations running; only the panels slide away.
        this.startBtn.StartScaling();
        this.bestScore.StartRotate();
    }

    public void HideStartUI()
    {
        this.startUIBottomBtns.Hide();
        this.startUIBestScoreAndTitle.Hide();

    }

    public void ShowGamingUI()
    {
        this.gameUIScoreAndLevel.Show();
    }

    public void HideGamingUI()
    {
        this.gameUIScoreAndLevel.Hide();
    }

    public void ShowEndingUI()
    {
        // The current state of next records which button set is showing, so the three objects are
        // toggled only when the mode changes. A passed level shows next and hides extraLife and
        // videoImage; a failed one swaps them back.
        if (Ctrl.Instance.isPassedLevel)
        {
            if(!this.next.activeSelf)
            {
                this.next.SetActive(true);
                this.extraLife.SetActive(false);
                this.videoImage.SetActive(false);
            }
        }
        else if(this.next.activeSelf)
        {
            this.next.SetActive(false);
            this.extraLife.SetActive(true);
            this.videoImage.SetActive(true);
        }
        // The panel slides in after its buttons are set, whichever branch ran.
        this.endUIContinueAndRemoveAD.Show();
        this.continueBtn.StartScaling();
    }

    public void HideEndingUI()
    {
        this.endUIContinueAndRemoveAD.Hide();
    }

    public void ShowPassedUI()
    {
        this.passedLevelUI.Show();
    }

    public void HidePassedUI()
    {
        this.passedLevelUI.Hide();
    }
}
