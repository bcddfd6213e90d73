/*
 * Applies a four-colour theme, given as hex strings, to the start, ending, playing and
 * level-passed UI and to the scene's backgrounds, players and obstacles. ChangeColor sets the
 * colours at once; TweenColor fades most targets over one second. Both entry points first parse
 * the strings into c1 to c4, which the per-group methods then read. c1 colours button backgrounds
 * and the upper background, c2 the lower background, c3 icons, text and the upper player and
 * obstacle, and c4 the bottom player and obstacle.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ColorManager : MonoBehaviour
{

    private Color c1;
    private Color c2;
    private Color c3;
    private Color c4;

    public Image startUIVibrateBg;
    public Image startUINoADsBg;
    public Image startUISoundBg;
    public Image startUISoundOn;
    public Image startUISoundOff;
    public Image startUIThemeBg;
    public Image startUITheme;
    public Image startUIStartBtnBg;

    public Image endUINoADsBg;
    public Image endUIContinueBtnBg;
    public Image endUIRestartBtnBg;

    public Renderer upBg;
    public Renderer bottomBg;
    public Renderer upPlayerBody;
    public Renderer upPlayerHead;
    public Renderer upObstacle;
    public Renderer bottomPlayerBody;
    public Renderer bottomPlayerHead;
    public Renderer bottomObstacle;

    public Image bgBlackGamingUILevelPercent;
    public Image bgWhiteGamingUILevelPercent;
    public Image progressGamingUILevelPercent;
    public Image thisLevelBgLeftGamingUILevelPercent;
    public Image thisLevelBgRightGamingUILevelPercent;
    public Text gamingUIThisLevel;
    public Text gamingUINextLevel;

    public Image startUIVibrate;
    public Image startUINoVibrate;
    public Text startUINoADsTxt;
    public Text startUIStartTxt;
    public TextMeshProUGUI startUITwoWorlds;
    public TextMeshProUGUI startUIBestScore;

    public Text endUINoADsTxt;
    public Text endUIContinueTxt;
    public Image endUIContinueImg;
    public Text endUINextTxt;
    public Image endUIRestartBtn;

    public TextMeshProUGUI gamingUIScore;
    public TextMeshProUGUI gamingUIAddScore;

    //PassedUI
    public TextMeshProUGUI PassedUIPassedLevel;

    /// <summary>
    /// Instant variant, used where no fade is wanted.
    /// </summary>
    public void ChangeColor(string color1, string color2, string color3, string color4)
    {
        UpdateFourColor(color1, color2, color3, color4);

        ChangeStartUIColor();
        ChangeUIColor();
        ChangePOBColor();
    }

    /// <summary>
    /// Each call starts fresh one-second DOColor tweens on the same targets.
    /// </summary>
    public void TweenColor(string color1, string color2, string color3, string color4)
    {
        UpdateFourColor(color1, color2, color3, color4);

        DoTweenStartUIColor();
        DoTweenUIColor();
        DoTweenPOBColor();
    }

    /// <summary>
    /// Strings are expected without the leading '#'; for example "FF0000" becomes "#FF0000" and
    /// parses to opaque red (1, 0, 0, 1).
    /// </summary>
    void UpdateFourColor(string color1, string color2, string color3, string color4)
    {
        string s1 = "#" + color1;
        string s2 = "#" + color2;
        string s3 = "#" + color3;
        string s4 = "#" + color4;

        ColorUtility.TryParseHtmlString(s1, out c1);
        ColorUtility.TryParseHtmlString(s2, out c2);
        ColorUtility.TryParseHtmlString(s3, out c3);
        ColorUtility.TryParseHtmlString(s4, out c4);
    }

    void ChangeStartUIColor()
    {
        startUIVibrateBg.color = c1;
        startUINoADsBg.color = c1;
        startUISoundBg.color = c1;
        startUIThemeBg.color = c1;
        startUIStartBtnBg.color = c1;

        startUIVibrate.color = c3;
        startUINoVibrate.color = c3;
        startUISoundOn.color = c3;
        startUISoundOff.color = c3;
        startUITheme.color = c3;
        startUINoADsTxt.color = c3;
        startUIStartTxt.color = c3;
        startUITwoWorlds.color = c3;
        startUIBestScore.color = c3;
    }

    /// <summary>
    /// The level progress bar pairs c3 and c1: the black strip, the bar fill and the level-number
    /// backgrounds take c3, while the white strip and the level numbers take c1, so the numbers sit
    /// in c1 over c3 backgrounds.
    /// </summary>
    void ChangeUIColor()
    {
        endUINoADsBg.color = c1;
        endUIContinueBtnBg.color = c1;
        endUIRestartBtnBg.color = c1;

        endUINoADsTxt.color = c3;
        endUIContinueTxt.color = c3;
        endUIContinueImg.color = c3;
        endUINextTxt.color = c3;
        endUIRestartBtn.color = c3;

        gamingUIScore.color = c3;
        bgBlackGamingUILevelPercent.color = c3;
        bgWhiteGamingUILevelPercent.color = c1;
        progressGamingUILevelPercent.color = c3;
        thisLevelBgLeftGamingUILevelPercent.color = c3;
        thisLevelBgRightGamingUILevelPercent.color = c3;
        gamingUIThisLevel.color = c1;
        gamingUINextLevel.color = c1;

        // Same hue as the score but at alpha 0.5, so the added-points text reads fainter.
        gamingUIAddScore.color = new Color(c3.r, c3.g, c3.b, 0.5f);

        //PassedUI
        PassedUIPassedLevel.color = c3;

    }

    /// <summary>
    /// Each player's body and head share one colour with its obstacle, c3 for the upper player and
    /// c4 for the bottom one.
    /// </summary>
    void ChangePOBColor()
    {
        upBg.material.color = c1;
        bottomBg.material.color = c2;

        upPlayerBody.material.color = c3;
        upPlayerHead.material.color = c3;
        upObstacle.material.color = c3;

        bottomPlayerBody.material.color = c4;
        bottomPlayerHead.material.color = c4;
        bottomObstacle.material.color = c4;
    }

    void DoTweenStartUIColor()
    {
        startUIVibrateBg.DOColor(c1, 1f);
        startUINoADsBg.DOColor(c1, 1);
        startUIStartBtnBg.DOColor(c1, 1f);
        startUISoundBg.DOColor(c1, 1f);
        startUIThemeBg.DOColor(c1, 1f);

        startUISoundOn.DOColor(c3, 1f);
        startUISoundOff.DOColor(c3, 1f);
        startUITheme.DOColor(c3, 1f);
        startUIVibrate.DOColor(c3, 1f);
        startUINoVibrate.DOColor(c3, 1f);
        startUINoADsTxt.DOColor(c3, 1f);
        startUIStartTxt.DOColor(c3, 1f);
        startUITwoWorlds.DOColor(c3, 1f);
        startUIBestScore.DOColor(c3, 1f);
    }

    void DoTweenUIColor()
    {
        endUINoADsBg.DOColor(c1, 1f);
        endUIContinueBtnBg.DOColor(c1, 1f);
        endUIRestartBtnBg.DOColor(c1, 1f);

        endUINoADsTxt.DOColor(c3, 1f);
        endUIContinueTxt.DOColor(c3, 1f);
        endUIContinueImg.DOColor(c3, 1f);
        endUINextTxt.DOColor(c3, 1f);
        endUIRestartBtn.DOColor(c3, 1f);

        gamingUIScore.DOColor(c3, 1f);
        bgBlackGamingUILevelPercent.DOColor(c3, 1f);
        bgWhiteGamingUILevelPercent.DOColor(c1, 1f);
        progressGamingUILevelPercent.DOColor(c3, 1f);
        thisLevelBgLeftGamingUILevelPercent.DOColor(c3, 1f);
        thisLevelBgRightGamingUILevelPercent.DOColor(c3, 1f);
        gamingUIThisLevel.DOColor(c1, 1f);
        gamingUINextLevel.DOColor(c1, 1f);

        // Set directly rather than tweened, so the half-alpha colour appears immediately.
        gamingUIAddScore.color = new Color(c3.r, c3.g, c3.b, 0.5f);


        PassedUIPassedLevel.DOColor(c3, 1f);

    }

    void DoTweenPOBColor()
    {
        // Tweening renderer.material works on each renderer's own material instance.
        upBg.material.DOColor(c1, 1f);
        bottomBg.material.DOColor(c2, 1f);

        upPlayerBody.material.DOColor(c3, 1f);
        upPlayerHead.material.DOColor(c3, 1f);
        // The obstacle materials switch immediately while the player materials fade.
        upObstacle.material.color = c3;

        bottomPlayerBody.material.DOColor(c4, 1f);
        bottomPlayerHead.material.DOColor(c4, 1f);
        bottomObstacle.material.color = c4;
    }
}
