/*
 * Caches the LevelManager from the GameManager-tagged object and, through ActivateNext, activates
 * the parent's child 1 and destroys itself.
 */
using UnityEngine;
using DG.Tweening;
using UnityStandardAssets.ImageEffects;

[System.Serializable]
public class SimpleCheckpoint : MonoBehaviour
{
    public TriggerType triggerType;
    public LevelManager LM;

    void Start()
    {
        LM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<LevelManager>();
    }

    private void OnTriggerEnter(Collider other)
    {

    }

    public void ActivateNext()
    {
        // Needs a second child; otherwise the checkpoint stays and nothing is activated.
        if (gameObject.transform.parent.childCount > 1)
        {
            gameObject.transform.parent.GetChild(1).gameObject.SetActive(true);
            Destroy(gameObject);
        }
    }
}
