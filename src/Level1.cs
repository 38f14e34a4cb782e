/*
 * Finds the object tagged GameManager at start and caches its GameManager, levelmanager and
 * HUD_PopupManager components; Update does nothing.
 */
using UnityEngine;

public class Level1 : MonoBehaviour
{

    GameManager GM;
    levelmanager LM;
    HUD_PopupManager hudM;

    void Start()
    {
        GM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        LM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<levelmanager>();
        hudM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<HUD_PopupManager>();


    }

    void Update()
    {

    }
}
