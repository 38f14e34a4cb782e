/// <summary>
/// Named choices the level and checkpoint scripts use: player state, trigger timing and source,
/// checkpoint kind, objective task and cutscene motion.
/// </summary>
public enum PlayerState { onFoot, onRide }

public enum TriggerType { Enter, Stay, Exit }

public enum Trigger { Person, Vehicle }

public enum CheckPoint { Simple, ObjectiveTask, Cutscene, Dialogue, SetActive }

public enum ObjectiveTaskType { ActionOnly, PickORPlace, OnlyAnimation, CallAFunction }

public enum CutSceneType { Linear, Animated, lerpFwd, lerpBwd, slerp, rotateAround }
