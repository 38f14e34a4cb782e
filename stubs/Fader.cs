// Stand-in for the screen fader asset (not the asset, a renderer): each fade prints one line.
using UnityEngine;

public class Fader : MonoBehaviour
{
    public void FadeIn(float time)
    {
        print("fade in over " + time + " s");
    }

    public void FadeOut(float time)
    {
        print("fade out over " + time + " s");
    }
}

public class SquaredScreenFader : Fader
{
}
