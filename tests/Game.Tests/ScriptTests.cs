/*
 * Checks single game scripts in small scenes: each test builds its objects, advances the engine
 * with Frame or Run, sends trigger messages directly, and asserts on positions, animator
 * parameters and activation. Managers supplies the GameManager-tagged object several scripts look
 * up. Encode and Inflate wrap the stored-block encoder and a decompressing DeflateStream, and the
 * rule tests reuse them.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Unity.IO.Compression;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The other scripts' jobs, each in the smallest scene that holds it.
/// </summary>
public class ScriptTests : EngineTest
{
    // The GameManager-tagged object the scripts look up, its managers not started.
    static LevelManager Managers()
    {
        // Both managers are disabled so their own startup does not run, and the HUD gets its fader
        // assigned directly.
        var managers = new GameObject("GameManager") { tag = "GameManager" };
        LevelManager level = managers.AddComponent<LevelManager>();
        level.enabled = false;
        var hud = managers.AddComponent<HUD_PopupManager>();
        hud.enabled = false;
        hud.fader = managers.AddComponent<SquaredScreenFader>();
        return level;
    }

    static GameObject Child(string name, GameObject parent, bool active = true)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        // Activation is set after parenting, so tests can build chain siblings that start
        // inactive.
        child.SetActive(active);
        return child;
    }

    [Fact]
    public void LevelStartCutsceneMovesTheCameraByType()
    {
        foreach (CutSceneType type in new[] { CutSceneType.lerpFwd, CutSceneType.lerpBwd, CutSceneType.slerp, CutSceneType.rotateAround, CutSceneType.Animated })
        {
            // Clear resets the engine between types, so each cutscene starts in a fresh scene.
            Engine.Clear("");
            var target = new GameObject("Player") { tag = "Player" };
            var camera = new GameObject("Camera");
            // The camera starts 10 units from the player at the origin, and its End child sits 20
            // units out on the same axis.
            camera.transform.position = new Vector3(0, 0, -10);
            Child("End", camera).transform.position = new Vector3(0, 0, -20);
            camera.AddComponent<Animator>().enabled = false;
            var cutscene = camera.AddComponent<LevelStartCutscene>();
            cutscene.cutSceneType = type;
            cutscene.UsePlayerTarget = true;
            // Only lerpFwd looks at the target, with a 2-unit upward offset that the final
            // direction check includes.
            cutscene.UseLookAt = type == CutSceneType.lerpFwd;
            cutscene.offset = cutscene.UseLookAt ? new Vector3(0, 2, 0) : Vector3.zero;
            cutscene.Speed = 10;
            Engine.Run(1f);
            Assert.Equal(Vector3.zero, target.transform.position);
            float distance = camera.transform.position.magnitude;
            switch (type)
            {
                case CutSceneType.lerpFwd:
                case CutSceneType.slerp:
                    // Forward lerp and slerp bring the camera inside its starting 10. Backward
                    // lerp moves it out toward End at 20. rotateAround keeps the radius at 10
                    // while swinging to negative x.
                    Assert.InRange(distance, 1f, 9.9f);
                    break;
                case CutSceneType.lerpBwd:
                    Assert.InRange(distance, 10.1f, 19f);
                    break;
                case CutSceneType.rotateAround:
                    Assert.InRange(distance, 9.99f, 10.01f);
                    Assert.InRange(camera.transform.position.x, -10f, -1f);
                    break;
                case CutSceneType.Animated:
                    Assert.True(camera.GetComponent<Animator>().enabled);
                    Assert.Equal(10f, distance);
                    // Animated only enables the Animator and leaves the camera in place, so
                    // continue skips the direction check.
                    continue;
            }
            // Every other type must end facing the target plus offset, with the unit vectors less
            // than 0.05 apart.
            Assert.True(Vector3.Distance(Forward(camera.transform), (target.transform.position + cutscene.offset - camera.transform.position).normalized) < 0.05f);
        }
    }

    [Fact]
    public void ObjectivePopupKeepsTheListOpenWithItsSpriteAndCloses()
    {
        var list = new GameObject("ObjectiveList").AddComponent<Dropdown>();
        var item = Child("Item", list.gameObject);
        Image background = Child("Background", item).AddComponent<Image>();
        list.itemText = Child("Label", item).AddComponent<Text>();
        var popup = new GameObject("ObjectivePopup").AddComponent<ControlObjectives>();
        popup.ObjectiveList = list;
        popup.sp = new Sprite();
        // After one frame the popup has copied its sprite into the item's Background image.
        Engine.Frame();
        Assert.Same(popup.sp, background.sprite);
        list.Hide();
        // Hiding the list is undone on the next frame. The list stays expanded until
        // closeObjectivePopUp deactivates the popup.
        Engine.Frame();
        Assert.True(list.IsExpanded);
        popup.closeObjectivePopUp();
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void SitInButtonShowsAndHides()
    {
        var shift = new GameObject("Controls").AddComponent<ControlsShift>();
        shift.SitIn = new GameObject("SitIn").AddComponent<Button>();
        shift.HideButton();
        Assert.False(shift.SitIn.gameObject.activeSelf);
        shift.ShowButton();
        Assert.True(shift.SitIn.gameObject.activeSelf);
    }

    [Fact]
    public void MainDoorOpensOnEnteringAndClosesThreeSecondsAfterLeaving()
    {
        var door = new GameObject("Door");
        Animator animator = door.AddComponent<Animator>();
        MainDoor trigger = Child("Trigger", door).AddComponent<MainDoor>();
        trigger.value = 2;
        Collider player = new GameObject("Player").AddComponent<Collider>();
        Engine.Frame();
        // Entering sets the animator's MainDoor integer to the trigger's value, 2.
        trigger.SendMessage("OnTriggerEnter", player);
        Assert.Equal(2, animator.GetInteger("MainDoor"));
        trigger.SendMessage("OnTriggerExit", player);
        Engine.Run(2f);
        trigger.SendMessage("OnTriggerEnter", player);
        // The second exit comes 2 seconds after the first, so the first exit alone would close the
        // door by 3 seconds. It is still open 2.9 seconds after the second exit, so each exit
        // restarts the 3-second delay, and 0.2 seconds more closes it.
        trigger.SendMessage("OnTriggerExit", player);
        Engine.Run(2.9f);
        Assert.Equal(2, animator.GetInteger("MainDoor"));
        Engine.Run(0.2f);
        Assert.Equal(0, animator.GetInteger("MainDoor"));
    }

    [Fact]
    public void WalkerReachesItsGoalAndPatrolVisitsItsPoints()
    {
        var walker = new GameObject("Walker");
        walker.AddComponent<NavMeshAgent>();
        Animator walking = walker.AddComponent<Animator>();
        walker.AddComponent<NM_MoveToDes>().goal = new GameObject("Goal").transform;
        walker.transform.position = new Vector3(-6, 0, -8);
        Engine.Run(1f);
        // The goal at the origin lies 10 units from (-6,0,-8) along (0.6, 0.8). 2.1 and 2.8 are
        // those components times 3.5, the forward value the patrol test also asserts.
        Assert.Equal(2.1f, walking.GetFloat("x"), 0.001f);
        Assert.Equal(2.8f, walking.GetFloat("y"), 0.001f);
        Engine.Run(2f);
        // By 3 seconds in all, the walker stands on the goal and reports zero sideways speed.
        Assert.Equal(Vector3.zero, walker.transform.position);
        Assert.Equal(0f, walking.GetFloat("x"));

        // Three patrol points lie at z = 0, 2 and 4, shared by both runs.
        Transform[] points = Enumerable.Range(0, 3).Select(i => new GameObject("Point " + i) { transform = { position = new Vector3(0, 0, i * 2) } }.transform).ToArray();
        foreach (bool random in new[] { false, true })
        {
            var guard = new GameObject("Guard") { transform = { position = new Vector3(0, 0, -3) } };
            NavMeshAgent agent = guard.AddComponent<NavMeshAgent>();
            Animator animator = guard.AddComponent<Animator>();
            NM_Patrol patrol = guard.AddComponent<NM_Patrol>();
            patrol.points = points;
            patrol.MoveToStart = true;
            patrol.isRandom = random;
            var order = new List<int>();
            float forward = 0;
            // Each frame records the destination's point index whenever it changes, and the
            // highest forward speed seen.
            for (int frame = 0; frame < 300; frame++)
            {
                Engine.Frame();
                forward = System.Math.Max(forward, animator.GetFloat("y"));
                // FindIndex gives -1 for a destination that is no point, which the random run's
                // range check would reject.
                int index = System.Array.FindIndex(points, p => p.position == agent.destination);
                if (order.Count == 0 || order[order.Count - 1] != index)
                    order.Add(index);
            }
            if (random)
                Assert.All(order, index => Assert.InRange(index, 0, 2));
            else
                Assert.Equal(new[] { 0, 1, 2, 0, 1 }, order.Take(5));
            Assert.Equal(3.5f, forward);
        }
    }

    [Fact]
    public void TransponderTeleportsSwapsTheEnvironmentsAndActivatesTheNext()
    {
        // The GameManager object gives the transponder its HUD and fader. The fade shows up as the
        // logged fade in.
        Managers();
        var chain = new GameObject("Chain");
        var transponder = Child("Transponder", chain).AddComponent<Transponder>();
        GameObject next = Child("Next", chain, false);
        transponder.TargetLocation = new GameObject("Target") { transform = { position = new Vector3(50, 0, 0) } }.transform;
        transponder.OldEnv = new GameObject("Old");
        transponder.NewEnv = new GameObject("New");
        transponder.NewEnv.SetActive(false);
        var player = new GameObject("Player") { tag = "Player" };
        Engine.Frame();
        transponder.SendMessage("OnTriggerEnter", player.AddComponent<Collider>());
        Assert.Contains("fade in", Output.ToString());
        Engine.Run(0.5f);
        // Half a second after entering, the player is at the target and the environments have
        // swapped.
        Assert.Equal(new Vector3(50, 0, 0), player.transform.position);
        Assert.True(transponder.NewEnv.activeSelf);
        Assert.False(transponder.OldEnv.activeSelf);
        Engine.Run(0.5f);
        Assert.True(next.activeSelf);
        // Another half second activates the next sibling and destroys the transponder. Unity's
        // bool conversion then yields false.
        Assert.False(transponder);
    }

    [Fact]
    public void ObjectiveCompleteAndSimpleCheckpointActivateTheNextSibling()
    {
        Managers();
        var chain = new GameObject("Chain");
        var objective = Child("Objective", chain).AddComponent<ObjectiveComplete>();
        var checkpoint = Child("Checkpoint", chain, false).AddComponent<SimpleCheckpoint>();
        GameObject last = Child("Last", chain, false);
        Engine.Frame();
        // ActivateNext takes effect over a frame: the objective is destroyed, and the checkpoint
        // after it becomes active and finds the LevelManager.
        objective.ActivateNext();
        Engine.Frame();
        Assert.False(objective);
        Assert.True(checkpoint.gameObject.activeSelf);
        Assert.Same(checkpoint.LM, Object.FindObjectOfType<LevelManager>());
        checkpoint.ActivateNext();
        Engine.Frame();
        Assert.False(checkpoint);
        Assert.True(last.activeSelf);
    }

    [Fact]
    public void ObjectiveManagerReadsAndOverwritesByIndex()
    {
        var objectives = new GameObject("Objectives").AddComponent<ObjectiveManager>();
        // The private objectives array is set by reflection to two entries, and setObjective fills
        // only index 1.
        LevelScene.SetField(objectives, "objectives", new ObjectiveManager.Objectives[2]);
        objectives.setObjective(1, "Drive", "Drive to the gate", 90);
        Assert.Equal(2, objectives.getObjectivesCount());
        Assert.Equal("Drive", objectives.getObjectiveName(1));
        Assert.Equal("Drive to the gate", objectives.getObjectiveDescription(1));
        Assert.Equal(90f, objectives.getObjectiveTime(1));
        // Index 0 is never set and reads back as zero time and an empty name.
        Assert.Equal(0f, objectives.getObjectiveTime(0));
        Assert.Equal(string.Empty, objectives.getObjectiveName(0));
    }

    // Encodes the input in stored blocks, one GetBlock per call while input is left.
    internal static byte[] Encode(byte[] data, bool isFinal, int outputSize = 1 << 18)
    {
        // Output goes into a buffer of 1 << 18 bytes, which is trimmed to BytesWritten on return.
        var bytes = new byte[outputSize];
        var output = new OutputBuffer();
        output.UpdateBuffer(bytes);
        var input = data == null ? null : new DeflateInput { Buffer = data, Count = data.Length };
        var encoder = new CopyEncoder();
        // The do-while calls GetBlock at least once, so null input still writes one block. isFinal
        // is passed through only once 65531 or fewer bytes remain, so a 70000-byte input gets a
        // non-final block first.
        do
            encoder.GetBlock(input, output, isFinal && (input == null || input.Count <= 65531));
        while (input != null && input.Count > 0);
        return bytes[..output.BytesWritten];
    }

    internal static byte[] Inflate(byte[] block)
    {
        using var inflated = new MemoryStream();
        // Decompresses the whole block into memory, so a round trip shows the encoder's output is
        // valid deflate.
        using (var deflate = new DeflateStream(new MemoryStream(block), CompressionMode.Decompress))
            deflate.CopyTo(inflated);
        return inflated.ToArray();
    }

    [Fact]
    public void CopyEncoderBlocksInflateBackToTheInput()
    {
        // A short ASCII string fits in one final block and must inflate to the same bytes.
        byte[] data = System.Text.Encoding.ASCII.GetBytes("stored blocks inflate back");
        Assert.Equal(data, Inflate(Encode(data, true)));
    }
}
