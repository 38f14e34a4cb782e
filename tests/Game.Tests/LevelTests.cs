using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The level's jobs, through the example's scene and the engine stand-in's frames, with a player's input.
/// </summary>
public class LevelTests : EngineTest
{
    [Fact]
    public void LevelPickKeepsTheKeyedRootAndSetsTheLight()
    {
        LevelScene scene = Load(3);
        Assert.True(scene.Roots[2].activeSelf);
        // Where relies on Object's bool conversion, which is false only for null or destroyed
        // objects, so this asserts that the nine other roots are gone, not merely inactive, and
        // that key 3 keeps index 2.
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 10).Where(i => scene.Roots[i]));
        Assert.Equal(1f, scene.DirectionalLight.intensity);
        // The light intensity follows the key: 1 gives 0.5, 3 gives 1 and 4 gives 0.8.
        Assert.Equal(0.5f, Load(1).DirectionalLight.intensity);
        Assert.Equal(0.8f, Load(4).DirectionalLight.intensity);
    }

    [Fact]
    public void LevelStartFillsTheHudAndShowsStartOkAfterTheDescription()
    {
        PlayerPrefs.SetInt("key", 1);
        var scene = new LevelScene(false);
        // Turned off before the first Frame, which Load would run at once, so the level goes
        // straight to the description without the cutscene.
        scene.Level.UseLevelStartCutscene = false;
        scene.Frame();
        Assert.Equal(new[] { "Carry the crate to the dock", "Drive to the gate and open it" }, scene.Hud.ObjectiveList.options.Select(o => o.text));
        Assert.Equal("Place the crate", scene.Level.ObjectiveName);
        // The countdown is shown as two-digit minutes and seconds with a leading space and spaces
        // around the colon, here 2 min 30 s.
        Assert.Equal(" 02 : 30", scene.Hud.TimeText.text);
        Assert.Equal(Vector3.zero, scene.Player.transform.position);
        Assert.Same(scene.Player.transform, scene.Hud.Minimap.GetComponent<MapCanvasController>().playerTransform);
        Assert.False(scene.Hud.HUD.enabled);
        // Without the cutscene, the description is up after one second, and StartOK only appears
        // after six seconds in all.
        scene.Wait(1f);
        Assert.True(LevelScene.Shown(scene.Hud.LevelDescptionT));
        Assert.Equal(scene.Level.LevelDescription, scene.Hud.LevelDescptionT.text);
        Assert.False(LevelScene.Shown(scene.Hud.StartOKButton));
        scene.Wait(5f);
        Assert.True(LevelScene.Shown(scene.Hud.StartOKButton));
        Assert.False(scene.Level.UseTimer);
    }

    [Fact]
    public void CutsceneSkipEndsTheCutsceneEarly()
    {
        LevelScene scene = Load(1);
        Animator camera = scene.CutsceneCamera.GetComponent<Animator>();
        Assert.True(camera.enabled);
        Assert.Contains("CutsceneCamera plays LevelStart", Output.ToString());
        scene.Wait(1f);
        // Skipping one second in stops the cutscene camera's Animator; StartOK then follows six
        // seconds later, before the 9.5 s that Play waits through an unskipped cutscene.
        Assert.True(scene.Click("CutSceneSkip"));
        Assert.False(camera.enabled);
        Assert.False(LevelScene.Shown(scene.Hud.CutSceneSkip));
        scene.Wait(6f);
        Assert.True(LevelScene.Shown(scene.Hud.StartOKButton));
    }

    [Fact]
    public void StartOkShowsTheControlsForTheStateAndStartsTheCountdown()
    {
        // ride: true starts the player on the vehicle, so StartOK shows the vehicle controls
        // rather than the walking ones and puts the player at the vehicle's position.
        LevelScene scene = Play(1, ride: true);
        Assert.Equal(PlayerState.onRide, scene.Level.getPlayerState());
        Assert.Equal(scene.Vehicle.transform.position, scene.Player.transform.position);
        Assert.False(scene.Hud.PopCanvas.enabled);
        Assert.True(LevelScene.Shown(scene.Hud.HUD));
        Assert.True(LevelScene.Shown(scene.Hud.VehicleCanvas));
        Assert.False(scene.Hud.PlayerControls.enabled);
        Assert.Contains("ad: interstitial", Output.ToString());
        // The click sound is the last thing printed by the StartOK press.
        Assert.EndsWith("sound: Click", Output.ToString().Trim());
        scene.Wait(1f);
        Assert.Equal(" 02 : 28", scene.Hud.TimeText.text);
    }

    [Fact]
    public void CountdownShowsMinutesAndSecondsThenFails()
    {
        LevelScene scene = Play(1);
        // The test adds one StepSeconds, expecting the next frame to take it off, so 125.7 s is
        // shown: 2 whole minutes and 5 remaining seconds, with the fraction dropped.
        scene.Level.ObjectiveTimer = 125.7f + Engine.StepSeconds;
        scene.Frame();
        Assert.Equal(" 02 : 05", scene.Hud.TimeText.text);
        // The remaining 0.01 s runs out in the next frame, and the timer stops at once, but the
        // fail popup only appears two seconds later, with the time scale then near zero.
        scene.Level.ObjectiveTimer = 0.01f;
        scene.Frame();
        Assert.False(scene.Level.UseTimer);
        Assert.False(LevelScene.Shown(scene.Hud.LevelFailPopup.transform));
        scene.Wait(2f);
        Assert.True(LevelScene.Shown(scene.Hud.LevelFailPopup.transform));
        Assert.True(Time.timeScale < 0.001f);
    }

    [Fact]
    public void CheckpointsActOnActionAndPickOrPlaceSnapsThePlayerAndSwapsTheObjects()
    {
        LevelScene scene = Play(1);
        scene.Trigger("OnTriggerEnter", false);
        Assert.True(scene.Click("Action"));
        Assert.False(LevelScene.Shown(scene.Hud.ActionButton));
        // Bool conversion is false only for null or destroyed objects, so the first checkpoint's
        // action removes it, not just hides it, and the second checkpoint becomes live.
        Assert.False(scene.Checkpoints[0]);
        Assert.True(scene.Checkpoints[1].activeInHierarchy);
        scene.Frame();
        Transform marker = scene.Checkpoints[1].transform.GetChild(0);
        // Entering, leaving and entering again must still leave Action clickable, and the Place
        // animation below must play only once.
        scene.Trigger("OnTriggerEnter", false);
        scene.Trigger("OnTriggerExit", false);
        scene.Trigger("OnTriggerEnter", false);
        Assert.True(scene.Click("Action"));
        Assert.Equal(scene.Checkpoints[1].transform.position, scene.Player.transform.position);
        // The second checkpoint's first child is destroyed once its action runs, while the player
        // snaps to the checkpoint at once and reaches its rotation within 0.4 s.
        Assert.False(marker);
        scene.Wait(0.4f);
        Assert.Equal(scene.Checkpoints[1].transform.rotation, scene.Player.transform.rotation);
        scene.Wait(0.9f);
        Assert.Single(Output.ToString().Split('\n'), line => line.Contains("Player plays Place"));
        // About 1.3 s after the action, the before and after objects have swapped, and the third
        // checkpoint is still inactive.
        Assert.True(scene.AfterAction.activeSelf);
        Assert.False(scene.BeforeAction.activeSelf);
        Assert.False(scene.Checkpoints[2].activeSelf);
        scene.Wait(0.8f);
        scene.Trigger("OnTriggerEnter", true);
        Assert.Contains("Guard plays Wave", Output.ToString());
        scene.Wait(0.7f);
        // The barrier is active 0.7 s after the guard's wave and gone by 0.9 s.
        Assert.True(scene.Barrier.activeSelf);
        scene.Wait(0.2f);
        Assert.False(scene.Barrier.activeSelf);
    }

    [Fact]
    public void ObjectivesAdvanceAndTheLastOneWinsTheLevel()
    {
        LevelScene scene = Play(1);
        scene.Trigger("OnTriggerEnter", false);
        scene.Click("Action");
        scene.Frame();
        scene.Trigger("OnTriggerEnter", false);
        scene.Click("Action");
        // 2.1 s after the second action, the first objective is complete: the dropdown moves to
        // entry 1, and the next objective's timer is within half a second of 120 s.
        scene.Wait(2.1f);
        Assert.Equal("Open the gate", scene.Level.ObjectiveName);
        Assert.Equal(1, scene.Hud.ObjectiveList.value);
        Assert.InRange(scene.Level.ObjectiveTimer, 119.5f, 120f);
        Assert.Contains("sound: TaskSound", Output.ToString());
        scene.Trigger("OnTriggerEnter", true);
        scene.Wait(1.9f);
        Assert.True(scene.EventCamera.activeSelf);
        Assert.Contains("sound: Win", Output.ToString());
        // The win saves the next level, 2, at once, while the level-up popup only shows two
        // seconds later.
        Assert.Equal(2, levelmanager.GetLevel());
        Assert.False(LevelScene.Shown(scene.Hud.LevelUpPopup.transform));
        scene.Wait(2f);
        Assert.True(LevelScene.Shown(scene.Hud.LevelUpPopup.transform));
    }

    [Fact]
    public void GooSwapsThePropsForTheKey()
    {
        LevelScene scene = Load(4);
        // Goo is called directly on the third checkpoint, which is first activated by hand; for
        // key 4 it turns on prop 3 first and ends with props 0 to 2 on and props 3 and 4 off.
        scene.Checkpoints[2].SetActive(true);
        scene.Checkpoints[2].GetComponent<CheckPointSystem>().goo();
        Assert.False(scene.Hud.HUD.enabled);
        scene.Wait(1f);
        Assert.True(scene.Props[3].activeSelf);
        scene.Wait(1f);
        Assert.Equal(new[] { true, true, true, false, false }, scene.Props.Select(p => p.activeSelf));
    }

    [Fact]
    public void ArrowFacesTheActiveCheckpoint()
    {
        LevelScene scene = Load(1);
        scene.Frame();
        Vector3 toCheckpoint = (scene.Checkpoints[0].transform.position - scene.Arrow.transform.position).normalized;
        // Forward rotates world forward by the arrow's rotation, and the check allows 1e-4 of
        // rounding between the two unit vectors.
        Assert.True(Vector3.Distance(toCheckpoint, Forward(scene.Arrow.transform)) < 1e-4f);
    }

    [Fact]
    public void PauseFreezesTheCountdownAndResumeContinuesIt()
    {
        LevelScene scene = Play(1);
        Assert.True(scene.Click("Pause"));
        Assert.True(LevelScene.Shown(scene.Hud.PausePopup.transform));
        Assert.False(scene.Hud.HUD.enabled);
        // The timer holds still through five paused seconds and drops again after Resume.
        float left = scene.Level.ObjectiveTimer;
        scene.Wait(5f);
        Assert.Equal(left, scene.Level.ObjectiveTimer);
        Assert.True(scene.Click("Resume"));
        Assert.True(scene.Hud.HUD.enabled);
        Assert.False(scene.Hud.PausePopup.activeSelf);
        Assert.True(scene.Level.ObjectiveTimer < left);
    }

    [Fact]
    public void PopupButtonsReachTheirSceneOrPage()
    {
        LevelScene scene = Load(1);
        // Alpha0 forces failure and Alpha1 success, as the number-key test shows; two seconds
        // later, the matching popup's buttons can be clicked.
        scene.Key(KeyCode.Alpha0);
        scene.Wait(2f);
        GameObject first = scene.GameManagerObject;
        Assert.True(scene.Click("Reload"));
        // Reload destroys the old game manager object, and a new one takes its place, with the
        // time scale set back to 1.
        Assert.False(first);
        Assert.True(scene.GameManagerObject);
        Assert.Contains("scene loaded: Level", Output.ToString());
        Assert.Equal(1f, Time.timeScale);
        // Each case loads a fresh scene, forces the outcome, clicks the button, and checks that
        // the scene has ended and which scene was reached.
        foreach (var (key, button, reached) in new[] { (KeyCode.Alpha0, "Home", "Menu"), (KeyCode.Alpha1, "HomeSuccess", "Menu"), (KeyCode.Alpha1, "Next", "levelselecion") })
        {
            scene = Load(1);
            scene.Key(key);
            scene.Wait(2f);
            Assert.True(scene.Click(button));
            Assert.True(scene.Ended);
            Assert.Equal(reached, SceneManager.GetActiveScene().name);
        }
        scene = Load(1);
        scene.Key(KeyCode.Alpha1);
        scene.Wait(2f);
        Assert.True(scene.Click("RateUs"));
        Assert.Contains("open url: https://play.google.com/store/apps/details?id=", Output.ToString());
        // Hiding the objective disables the popup canvas and collapses the objective dropdown.
        Assert.True(scene.Click("HideObjective"));
        Assert.False(scene.Hud.PopCanvas.enabled);
        Assert.False(scene.Hud.ObjectiveList.IsExpanded);
    }

    [Fact]
    public void SkipWithAWatchedVideoSavesTheNextLevelOnce()
    {
        LevelScene scene = Load(1);
        scene.Key(KeyCode.Alpha0);
        scene.Wait(2f);
        // The first Skip saves nothing; only after the second Skip and a completed Watch is level
        // 2 saved and level selection loaded, with exactly one scene load in all.
        Assert.True(scene.Click("Skip"));
        Assert.Equal(1, levelmanager.GetLevel());
        Assert.True(scene.Click("Skip"));
        scene.Watch();
        Assert.Equal(2, levelmanager.GetLevel());
        Assert.Equal("levelselecion", SceneManager.GetActiveScene().name);
        Assert.Single(Output.ToString().Split('\n'), line => line.StartsWith("scene loaded"));
    }

    [Fact]
    public void NumberKeysForceFailureAndSuccess()
    {
        LevelScene scene = Play(1);
        scene.Key(KeyCode.Alpha0);
        scene.Wait(2f);
        Assert.True(LevelScene.Shown(scene.Hud.LevelFailPopup.transform));
        scene = Play(1);
        scene.Key(KeyCode.Alpha1);
        // Success saves the next level at once, before its popup appears two seconds later.
        Assert.Equal(2, levelmanager.GetLevel());
        scene.Wait(2f);
        Assert.True(LevelScene.Shown(scene.Hud.LevelUpPopup.transform));
    }

    [Fact]
    public void MessageHidesAfterItsTimeAndControlsHideAndShow()
    {
        LevelScene scene = Play(1);
        // With a time, the message stays up for that long: still shown at 1.9 s and hidden by 2.1
        // s.
        scene.Hud.ShowMessage("hello", 2f);
        Assert.True(scene.Message.gameObject.activeSelf);
        scene.Wait(1.9f);
        Assert.True(scene.Message.gameObject.activeSelf);
        scene.Wait(0.2f);
        Assert.False(scene.Message.gameObject.activeSelf);
        // Without a time, only the text changes, and the message object stays hidden.
        scene.Hud.ShowMessage("text only");
        Assert.Equal("text only", scene.Message.text);
        Assert.False(scene.Message.gameObject.activeSelf);
        scene.Hud.onhideControl();
        Assert.False(scene.Hud.PlayerControls.enabled);
        // onshowcontrol must also reactivate a deactivated controls object, not only re-enable the
        // component.
        scene.Hud.PlayerControls.gameObject.SetActive(false);
        scene.Hud.onshowcontrol();
        Assert.True(LevelScene.Shown(scene.Hud.PlayerControls));
    }

    [Fact]
    public void SoundsPlayThroughTheAudioManagerAndAMissingClipIsSkipped()
    {
        LevelScene scene = Load(1);
        AudioManager audio = scene.GameManagerObject.GetComponent<AudioManager>();
        audio.PlaySound(audio.Win);
        // A null clip prints nothing, so only one sound line appears.
        audio.PlaySound(null);
        Assert.Single(Output.ToString().Split('\n'), line => line.StartsWith("sound:"));
        Assert.Contains("sound: Win", Output.ToString());
    }
}
