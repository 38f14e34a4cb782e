using UnityEngine;

/// <summary>
/// One entry of a SetActive checkpoint: the object and the active state it is switched to.
/// </summary>
[System.Serializable]
public class SetActiveObjects
{
    public GameObject gameObject;
    public bool state;
}
