/*
 * Drives checkpoint, objective and stored-block encoder rules through scenes built by Play and
 * moved with Trigger, Click, Frame and Wait. Each test checks the HUD, checkpoint and objective
 * state that results.
 */
using Xunit;

/// <summary>
/// The rules and error paths that the jobs rest on, related cases grouped.
/// </summary>
public class RuleTests : EngineTest
{
    [Fact]
    public void CheckpointsHintTheWrongFormHideTheButtonOnLeavingAndIgnoreDestroyedListeners()
    {
        // With the flag true, entering gives the out-of-vehicle hint and no action button. The
        // same trigger with false shows the button.
        LevelScene scene = Play(1);
        scene.Trigger("OnTriggerEnter", true);
        Assert.Equal("you need to be out of your vehicle", scene.Message.text);
        Assert.False(LevelScene.Shown(scene.Hud.ActionButton));
        scene.Trigger("OnTriggerEnter", false);
        Assert.True(LevelScene.Shown(scene.Hud.ActionButton));
        // The HUD hides its control before the exit. Leaving must still hide the action button and
        // leave the player controls enabled.
        scene.Hud.onhideControl();
        scene.Trigger("OnTriggerExit", false);
        Assert.False(LevelScene.Shown(scene.Hud.ActionButton));
        Assert.True(scene.Hud.PlayerControls.enabled);
        scene.Wait(2f);
        Assert.False(scene.Message.gameObject.activeSelf);

        scene.Trigger("OnTriggerEnter", false);
        // The first Action click completes this checkpoint, and the frame lets that settle before
        // the next checkpoint is entered. The click there must still report success.
        scene.Click("Action");
        scene.Frame();
        scene.Trigger("OnTriggerEnter", false);
        Assert.True(scene.Click("Action"));
        // After 2.1 seconds the third checkpoint is active. Entering it on foot gives the
        // in-vehicle hint, and the barrier stays up.
        scene.Wait(2.1f);
        Assert.True(scene.Checkpoints[2].activeSelf);
        scene.Trigger("OnTriggerEnter", false);
        Assert.Equal("you need to be in the vehicle", scene.Message.text);
        Assert.True(scene.Barrier.activeSelf);
    }

    [Fact]
    public void OtherCheckpointTypesAdvanceOrCompleteTheirObjective()
    {
        foreach (CheckPoint type in new[] { CheckPoint.Cutscene, CheckPoint.Dialogue, CheckPoint.ObjectiveTask })
        {
            LevelScene scene = Play(1);
            var first = scene.Checkpoints[0].GetComponent<CheckPointSystem>();
            new UnityEngine.GameObject("Marker").transform.SetParent(first.transform);
            first.checkPointType = type;
            first.objectiveTaskType = ObjectiveTaskType.ActionOnly;
            first.ObjectiveName = "Place the crate";
            // With an Exit trigger and AutoAction, entering must not advance the chain. Only
            // leaving activates the second checkpoint.
            first.triggerType = TriggerType.Exit;
            first.AutoAction = true;
            scene.Trigger("OnTriggerEnter", false);
            Assert.False(scene.Checkpoints[1].activeSelf);
            scene.Trigger("OnTriggerExit", false);
            Assert.True(scene.Checkpoints[1].activeSelf);
            // Only ObjectiveTask moves the level to the next objective. Cutscene and Dialogue keep
            // the name.
            Assert.Equal(type == CheckPoint.ObjectiveTask ? "Open the gate" : "Place the crate", scene.Level.ObjectiveName);
        }

        LevelScene animated = Play(1);
        var only = animated.Checkpoints[0].GetComponent<CheckPointSystem>();
        new UnityEngine.GameObject("Marker").transform.SetParent(only.transform);
        only.checkPointType = CheckPoint.ObjectiveTask;
        only.objectiveTaskType = ObjectiveTaskType.OnlyAnimation;
        only.ObjectiveName = "Place the crate";
        // The chained assignment sets both flags, so entering snaps the player to the checkpoint
        // and plays Wave at once.
        only.PostionToCheckpoint = only.AutoAction = true;
        only.ActionAnimationName = "Wave";
        only.ObjectiveCompletionDelay = 1;
        animated.Trigger("OnTriggerEnter", false);
        Assert.Equal(only.transform.position, animated.Player.transform.position);
        Assert.Contains("Player plays Wave", Output.ToString());
        // With ObjectiveCompletionDelay 1 the objective is unchanged on entering and moves on
        // after one second.
        Assert.Equal("Place the crate", animated.Level.ObjectiveName);
        animated.Wait(1f);
        Assert.Equal("Open the gate", animated.Level.ObjectiveName);
    }

    [Fact]
    public void ACompletionForAnotherObjectiveIsIgnored()
    {
        LevelScene scene = Play(1);
        // A completion named for a later objective leaves the counter, the name and the dropdown
        // selection untouched.
        scene.Level.TaskCompleted("Open the gate");
        Assert.Equal(0, scene.Level.ObjectiveCompleted);
        Assert.Equal("Place the crate", scene.Level.ObjectiveName);
        Assert.Equal(0, scene.Hud.ObjectiveList.value);
    }

    [Fact]
    public void CopyEncoderMarksTheFinalBlockWritesEmptyBlocksAndSplitsLargeInput()
    {
        byte[] data = new byte[70000];
        new System.Random(1).NextBytes(data);
        // Bit 0 of the first header byte is the deflate final-block flag, set only when isFinal is
        // passed.
        Assert.Equal(1, ScriptTests.Encode(data[..10], true)[0] & 1);
        Assert.Equal(0, ScriptTests.Encode(data[..10], false)[0] & 1);
        // Null input yields one final stored block of length zero: header 1, LEN 0, then NLEN as
        // its complement.
        Assert.Equal(new byte[] { 1, 0, 0, 0xff, 0xff }, ScriptTests.Encode(null, true));
        Assert.Empty(ScriptTests.Inflate(ScriptTests.Encode(null, true)));
        byte[] split = ScriptTests.Encode(data, true);
        // The first of the two blocks is non-final. Each block adds a five-byte header, so the
        // output is 70000 + 10 bytes.
        Assert.Equal(70000 + 10, split.Length);
        Assert.Equal(0, split[0] & 1);
        Assert.Equal(data, ScriptTests.Inflate(split));
    }
}
