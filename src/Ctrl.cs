/*
 * Runs the game cycle from start screen to play to ending, tracked through the starting, gaming
 * and ending flags on DataBus. Screens go through UICtrl, music through SoundManager, and obstacle
 * spawning through ObstacleManager. While gaming, a tap on the right half of the screen makes the
 * black player jump and a tap on the left half the white one. After a failure, motion freezes for
 * a second, then the ending UI appears. The player can then restart or, after a rewarded ad,
 * continue. Passing a level keeps the score, and the next restart raises the level.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ctrl : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other components, such as CheckHit, can call Ctrl.Instance from their
    /// Start or later.
    /// </summary>
    public static Ctrl Instance;
    float screenMiddle;

    public Jump blackJump;
    public Jump whiteJump;

    public UICtrl uI;
    public ADManager ADM;
    public ColorManager CMR;
    public SoundManager SMR;

    public bool isPassedLevel;

    // is first start game
    public GameObject firstStartUI;
    private bool firstStartUIRun;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Integer division before the float conversion; a width of 1125 gives 562.
        screenMiddle = Screen.width / 2;
        uI.ShowStartUI();
        if (DataBus.Instance.IsSoundOn)
            SMR.PlayStartMusic();
    }

    // Update is called once per frame
    void Update()
    {
        OnClick();
    }


    public void ChangeTheme(string color1) 
    {
        DataBus.Instance.Color1 = color1;
    }

    public void StartGame()
    {
        // On a first play, the first StartGame call only shows firstStartUI; the next call runs
        // the normal start.
        if (DataBus.Instance.isfirstPlay && !firstStartUIRun)
        {
            firstStartUIRun = true;
            firstStartUI.SetActive(true);
            uI.HideStartUI();
            return;
        }

        uI.HideStartUI();
        uI.ShowGamingUI();
        SMR.StopStartMusic();
        SMR.PlayGamingMusic();

        DataBus.Instance.starting = false;
        DataBus.Instance.gaming = true;
        // The score carries over from a passed level and resets only after a failure, because
        // GameOver clears isPassedLevel.
        if (!isPassedLevel)
            DataBus.Instance.Score = 0;
        DataBus.Instance.Progress = 0;


        DataBus.Instance.ApproveLevelDifficult();

        ObstacleManager.Instance.StartCreateObstacle();
    }

    public void GameOver()
    {
        if (DataBus.Instance.Score > DataBus.Instance.BestScore)
        {
            DataBus.Instance.BestScore = DataBus.Instance.Score;
        }

        ObstacleManager.Instance.StopCreateObstacle();

        DataBus.Instance.gaming = false;
        DataBus.Instance.ending = true;

        // Everything freezes for one second; ContinueMove resumes it.
        DOTween.PauseAll();
        blackJump.PauseAnimation();
        whiteJump.PauseAnimation();

        ObstacleManager.Instance.AllObsStopMove();
        StartCoroutine(ContinueMove());

        isPassedLevel = false;

        SMR.PlayFailedSound();
        SMR.StopGamingMusic();

        StartCoroutine(PlayStartMusic3());

        // Each failure raises JumpSpeed by 0.01 while it is below 1, for example from 0.95 to
        // 0.96, and ends the pass streak.
        if (DataBus.Instance.JumpSpeed < 1f)
            DataBus.Instance.JumpSpeed += 0.01f;
        DataBus.Instance.seriesPassLevelCount = 0;
    }

    IEnumerator PlayStartMusic3()
    {
        yield return new WaitForSeconds(3);
        SMR.PlayStartMusic();
    }

    public void PassLevel()
    {
        if (DataBus.Instance.Score > DataBus.Instance.BestScore)
        {
            DataBus.Instance.BestScore = DataBus.Instance.Score;
        }

        DataBus.Instance.gaming = false;
        DataBus.Instance.ending = true;
        isPassedLevel = true;

        SMR.PlayPassedLevelSound();
        SMR.StopGamingMusic();
        StartCoroutine(PlayStartMusic());

        uI.ShowEndingUI();
        uI.ShowPassedUI();

        // PassedJumpSpeed keeps the speed before the cut. The cut grows with the streak: the first
        // consecutive pass subtracts 0.01, the second 0.02 and the third 0.03, 0.06 in all.
        DataBus.Instance.PassedJumpSpeed = DataBus.Instance.JumpSpeed;
        DataBus.Instance.seriesPassLevelCount++;
        DataBus.Instance.JumpSpeed -= DataBus.Instance.seriesPassLevelCount * 0.01f;
    }

    IEnumerator PlayStartMusic()
    {
        yield return new WaitForSeconds(1.5f);
        SMR.PlayStartMusic();
    }

    public void RestartGame()
    {

        uI.HideGamingUI();
        uI.HideEndingUI();
        uI.HidePassedUI();
        uI.ShowStartUI();

        DataBus.Instance.ending = false;
        DataBus.Instance.starting = true;

        // An interstitial is offered on each restart unless ads are disabled; ShowVideo applies
        // its own throttle.
        if (!DataBus.Instance.IsNoADS)
            ADM.ShowVideo();

        if (isPassedLevel)
        {
            // The level rises here rather than in PassLevel, and theme locks are rechecked,
            // inactive ones included, against the new level.
            DataBus.Instance.Level += 1;
            foreach (ThemeItemLockBtn themeLock in uI.themeGroup.GetComponentsInChildren<ThemeItemLockBtn>(true))
                themeLock.CheckReachLevel(DataBus.Instance.Level);
        }
        DataBus.Instance.ApproveLevelDifficult();


        Pool.Instance.Clear();
    }

    public void ContinueGame()
    {
        DataBus.Instance.obsRestCount += 3;
        DataBus.Instance.ending = false;
        DataBus.Instance.gaming = true;
        uI.HideEndingUI();

        ObstacleManager.Instance.StartCreateObstacle();

        SMR.StopStartMusic();
        SMR.PlayGamingMusic();
    }

    /// <summary>
    /// One button does two jobs: "next" after a pass, and after a failure an extra life that starts
    /// only if the rewarded video finishes.
    /// </summary>
    public void NextAndExtraLife()
    {
        if (isPassedLevel)
            RestartGame();

        else
        {
            ADM.ShowRewardedVideo(ContinueGame);
        }
    }

    IEnumerator ContinueMove()
    {
        yield return new WaitForSeconds(1f);

        DOTween.PlayAll();
        blackJump.ContinueAnimation();
        whiteJump.ContinueAnimation();
        ObstacleManager.Instance.AllObsRecoverMove();

        // The ending UI appears createObstacleMaxTime seconds after the game over; for example,
        // with a value of 3 that is 1 s plus 2 s.
        yield return new WaitForSeconds(DataBus.Instance.createObstacleMaxTime - 1f);
        uI.ShowEndingUI();
    }

    public void OnClick()
    {
        if (!DataBus.Instance.gaming)
            return;

        // Only the macOS editor reads the mouse; every other platform reads touches.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (Input.mousePosition.x > screenMiddle)
                {
                    blackJump.StartJump();
                }
                else
                    whiteJump.StartJump();
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                // Every touch that began this frame is handled, so fingers on both halves make
                // both players jump in the same frame.
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    if (Input.touches[i].phase == TouchPhase.Began)
                    {
                        if (Input.touches[i].position.x > screenMiddle)
                        {
                            blackJump.StartJump();
                        }
                        else
                            whiteJump.StartJump();
                    }
                }
            }
        }

    }
}
