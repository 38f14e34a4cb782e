// Stand-in for the vehicle asset's enter-and-exit script (not the asset): seats the player in a vehicle.
using UnityEngine;

public class RCC_EnterExitPlayer : MonoBehaviour
{
    // Puts the player at the vehicle's seat and tells the level the player rides.
    public void startSitIn(Transform vehicle)
    {
        transform.SetPositionAndRotation(vehicle.position, vehicle.rotation);
        GameObject.FindGameObjectWithTag("GameManager").GetComponent<LevelManager>().SetPlayerState(PlayerState.onRide);
        print("player sits in " + vehicle.name);
    }
}
