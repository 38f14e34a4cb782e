/*
 * Ties the level's end states to ads and scene changes: pause, resume, success, failure, skipping
 * a level by video, and the menu buttons. LevelManager calls onSuccess and onFail, and HUD buttons
 * call the other public methods, which toggle HUD_PopupManager's canvases and popups. Each ad call
 * follows one pattern: indices 0 to 3 are checked in order, the first available one is shown, and
 * otherwise a fixed fallback index is shown. Pausing and the start popup stop and restart
 * LevelManager's countdown through its UseTimer flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{



    /// <summary>
    /// All three are assigned in the Inspector and must be set, since every handler below uses them
    /// directly.
    /// </summary>
    public HUD_PopupManager hudPopupManager;
    public AudioManager AudioManager;
    public LevelManager levelManager;

    // Use this for initialization
    void Start()
    {
        // Restores normal speed, because failed() leaves Time.timeScale near zero and that value
        // is global, so it carries over into a reloaded or newly loaded scene.
        Time.timeScale = 1f;
        // Calls LoadRewarded for indices 0 through 3, the same indices that onSuccess, onFail and
        // onVideoSkip test with IsRewardedVideoAvailable.
        ConsoliAds.Instance.LoadRewarded(0);
        ConsoliAds.Instance.LoadRewarded(1);
        ConsoliAds.Instance.LoadRewarded(2);
        ConsoliAds.Instance.LoadRewarded(3);
    }

    private void Update()
    {
        // Releasing key 0 forces the fail path and key 1 the success path, each running the same
        // ad and popup sequence as a real result.
        if (Input.GetKeyUp(KeyCode.Alpha0))
        {
            onFail();
        }
        else if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            onSuccess();
        }
    }

    public void OnPause()
    {
        // Shows the first interstitial index from 0 to 3 that reports available, falling back to
        // index 5 when none is.
        if (ConsoliAds.Instance.IsInterstitialAvailable(0))
        {
            ConsoliAds.Instance.ShowInterstitial(0);
        }
        else if (ConsoliAds.Instance.IsInterstitialAvailable(1))
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        else if (ConsoliAds.Instance.IsInterstitialAvailable(2))
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
        else if (ConsoliAds.Instance.IsInterstitialAvailable(3))
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
        else
        {
            ConsoliAds.Instance.ShowInterstitial(5);
        }
        // Shows the pause popup over a hidden HUD and clears UseTimer, so LevelManager.Update
        // stops counting down while paused.
        hudPopupManager.PopCanvas.enabled = true;
        hudPopupManager.onHideHUD();
        hudPopupManager.PausePopup.SetActive(true);
        AudioManager.PlaySound(AudioManager.popUpSound);
        levelManager.UseTimer = false;
    }

    public void OnResume()
    {
        // Reverses OnPause: it hides the popup canvas, restores the HUD controls for the current
        // player state and restarts the countdown.
        AudioManager.PlaySound(AudioManager.Click);
        hudPopupManager.PopCanvas.enabled = false;
        hudPopupManager.onShowHUD();
        hudPopupManager.PausePopup.SetActive(false);
        levelManager.UseTimer = true;
    }

    public void onSuccess()
    {
        // Uses the same order of checks as the pause ads, but over rewarded videos, with
        // interstitial index 1 as the fallback.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(0))
        {
            ConsoliAds.Instance.ShowRewardedVideo(0);
        }
        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
        {
            ConsoliAds.Instance.ShowRewardedVideo(1);
        }
        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(2))
        {
            ConsoliAds.Instance.ShowRewardedVideo(2);
        }
        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(3))
        {
            ConsoliAds.Instance.ShowRewardedVideo(3);
        }
        else
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        StartCoroutine(Success());
    }

    /// <summary>
    /// Runs at once up to its first yield, hiding the HUD and storing the next level, then shows
    /// the level-up popup two seconds later.
    /// </summary>
    IEnumerator Success()
    {
        hudPopupManager.onHideHUD();
        // Stores the current level number plus one, so level 3 becomes 4, before any wait, so the
        // value is saved even if the scene is left during the delay.
        levelmanager.UpdateLevel(levelManager.getLevelNumber() + 1);
        // WaitForSeconds uses scaled time, and Time.timeScale is still 1 here.
        yield return new WaitForSeconds(2f);
        hudPopupManager.LevelUpPopup.SetActive(true);
        hudPopupManager.PopCanvas.enabled = true;
    }

    public void onFail()
    {
        // Uses the same rewarded-video order and fallback as onSuccess before the fail sequence.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(0))
        {
            ConsoliAds.Instance.ShowRewardedVideo(0);
        }
        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
        {
            ConsoliAds.Instance.ShowRewardedVideo(1);
        }
        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(2))
        {
            ConsoliAds.Instance.ShowRewardedVideo(2);
        }
        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(3))
        {
            ConsoliAds.Instance.ShowRewardedVideo(3);
        }
        else
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        StartCoroutine(failed());
    }

    IEnumerator failed()
    {
        hudPopupManager.onHideHUD();
        yield return new WaitForSeconds(2f);
        hudPopupManager.LevelFailPopup.SetActive(true);
        hudPopupManager.PopCanvas.enabled = true;
        // Nearly freezes gameplay behind the fail popup; it is set only after the wait, because a
        // 2 second WaitForSeconds at this scale would take 200000 real seconds.
        Time.timeScale = 0.00001f;
    }

    public void onVideoSkip()
    {

        AudioManager.PlaySound(AudioManager.Click);

        if (ConsoliAds.Instance.IsRewardedVideoAvailable(0))
        {
            ConsoliAds.Instance.ShowRewardedVideo(0);
        }
        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(1))
        {
            ConsoliAds.Instance.ShowRewardedVideo(1);
        }
        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(2))
        {
            ConsoliAds.Instance.ShowRewardedVideo(2);
        }
        else if (ConsoliAds.Instance.IsRewardedVideoAvailable(3))
        {
            ConsoliAds.Instance.ShowRewardedVideo(3);
        }
        else
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        // Removing the handler before adding it keeps exactly one subscription, so pressing skip
        // several times still runs onSkipVideoCompleted once per completed video.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onSkipVideoCompleted;
        ConsoliAds.onRewardedVideoAdCompletedEvent += onSkipVideoCompleted;

    }

    public void StartOK()
    {
        // Same interstitial order as OnPause, with index 5 as the fallback.
        if (ConsoliAds.Instance.IsInterstitialAvailable(0))
        {
            ConsoliAds.Instance.ShowInterstitial(0);
        }
        else if (ConsoliAds.Instance.IsInterstitialAvailable(1))
        {
            ConsoliAds.Instance.ShowInterstitial(1);
        }
        else if (ConsoliAds.Instance.IsInterstitialAvailable(2))
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
        else if (ConsoliAds.Instance.IsInterstitialAvailable(3))
        {
            ConsoliAds.Instance.ShowInterstitial(3);
        }
        else
        {
            ConsoliAds.Instance.ShowInterstitial(5);
        }

        // Dismisses the start button that LevelManager.StartLevel reveals after the level
        // description; the vehicle canvas GameObject is reactivated only when the player begins in
        // a vehicle.
        hudPopupManager.StartOKButton.gameObject.SetActive(false);
        hudPopupManager.PopCanvas.enabled = false;

        if (levelManager.getPlayerState() == PlayerState.onRide)
        {
            hudPopupManager.VehicleCanvas.gameObject.SetActive(true);
        }

        hudPopupManager.onShowHUD();
        AudioManager.PlaySound(AudioManager.Click);
        // Starts the objective countdown once the player confirms the start popup.
        levelManager.UseTimer = true;
    }

    public void onReload()
    {
        ConsoliAds.Instance.ShowInterstitial(4);
        AudioManager.PlaySound(AudioManager.Click);
        // LevelName holds the active scene's name, set in LevelManager.Start, so this restarts the
        // current level.
        SceneManager.LoadScene(levelManager.LevelName);
    }

    public void onRateUs()
    {
        AudioManager.PlaySound(AudioManager.Click);
        // Opens the game's store listing through the platform's URL handler.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.themepark.app");
    }

    public void onHome()
    {
        ConsoliAds.Instance.ShowInterstitial(1);
        AudioManager.PlaySound(AudioManager.Click);
        SceneManager.LoadScene("Menu");
    }

    public void onNextLevel()
    {
        AudioManager.PlaySound(AudioManager.Click);
        SceneManager.LoadScene("levelselecion");
    }

    /// <summary>
    /// Behaves exactly like onHome.
    /// </summary>
    public void onHomeSuccess()
    {
        ConsoliAds.Instance.ShowInterstitial(1);
        AudioManager.PlaySound(AudioManager.Click);
        SceneManager.LoadScene("Menu");
    }

    public void onHideObjective()
    {
        hudPopupManager.PopCanvas.enabled = false;
        hudPopupManager.ObjectiveList.Hide();
    }
    public void OnRateUsLater()
    {
        AudioManager.PlaySound(AudioManager.Click);
    }

    public void onSkipVideoCompleted()
    {
        // Unsubscribes first, so a later rewarded video, such as the one after success or failure,
        // does not also skip a level.
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onSkipVideoCompleted;
        // Stores the current level number plus one before loading levelselecion, the same step
        // Success performs through UpdateLevel.
        levelmanager.setLevel(levelManager.getLevelNumber() + 1);
        SceneManager.LoadScene("levelselecion");
    }

}
