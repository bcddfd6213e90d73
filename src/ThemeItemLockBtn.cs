/*
 * Keeps a theme item locked until its unlock count, saved in PlayerPrefs under the parent
 * ThemeItemBtn's itemName, reaches totalPassTimes. Each rewarded video adds one; a payment or
 * reaching the required level sets the full count at once. Every path deactivates this button once
 * unlocked, and Start does the same on later runs when the saved count equals the total.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeItemLockBtn : MonoBehaviour {
    /// <summary>
    /// Resolved in Start, so OnClick, ADFinished, OnPaySuccessed and CheckReachLevel all rely on
    /// Start having run first.
    /// </summary>
    private ThemeItemBtn parentThemeItem;
    public int passTimes;
    public bool isADBtn;
    public Text txt;
    public bool isLevelLock;
    public int reachLevel;
    public int totalPassTimes = 1;
	// Use this for initialization
	void Start () {
        this.parentThemeItem = this.transform.parent.GetComponent<ThemeItemBtn>();
        if (PlayerPrefs.HasKey(this.parentThemeItem.itemName))
        {
            // With totalPassTimes 3 and a saved value of 1, the button stays visible and the label
            // reads "1/3".
            this.passTimes = PlayerPrefs.GetInt(this.parentThemeItem.itemName);
            if (this.passTimes == this.totalPassTimes)
            {
                this.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            // On the first run the key is created at 0, so later calls always find a stored count.
            PlayerPrefs.SetInt(this.parentThemeItem.itemName, 0);
        }

        if (this.isADBtn)
        {
            this.txt.text = this.passTimes.ToString() + "/" + this.totalPassTimes.ToString();
        }
	}

    public void OnClick()
    {
        if (this.isADBtn)
        {
            // ADFinished is passed as the callback, so progress is counted only when that callback
            // is invoked.
            Ctrl.Instance.ADM.ShowRewardedVideo(ADFinished);
        }
    }

    void ADFinished()
    {
        this.passTimes++;
        PlayerPrefs.SetInt(this.parentThemeItem.itemName, this.passTimes);
        if(this.passTimes == this.totalPassTimes)
            this.gameObject.SetActive(false);
        // The label is refreshed even when the button has just been hidden.
        this.txt.text = this.passTimes.ToString() + "/" + this.totalPassTimes.ToString();
    }

    public void OnPaySuccessed()
    {
        PlayerPrefs.SetInt(this.parentThemeItem.itemName, this.totalPassTimes);
        this.gameObject.SetActive(false);
    }

    public void CheckReachLevel(int l)
    {
        // Acts only for level locks that are still showing and only on an exact match, so
        // reachLevel 5 unlocks when called with 5 and ignores 4 or 6.
        if (this.isLevelLock && this.reachLevel == l && this.gameObject.activeSelf)
        {
            PlayerPrefs.SetInt(this.parentThemeItem.itemName, this.totalPassTimes);
            this.gameObject.SetActive(false);
        }
    }
}
