// Stand-in for the minimap asset (not the asset, a renderer): the map follows playerTransform.
using UnityEngine;

public class MapCanvasController : MonoBehaviour
{
    public Transform playerTransform;
}

public class MapMarker : MonoBehaviour
{
}
