/*
 * Caches the LevelManager from the GameManager-tagged object and can hand over to a sibling by
 * activating it and destroying itself.
 */
using UnityEngine;
using DG.Tweening;

public class ObjectiveComplete : MonoBehaviour
{
    LevelManager LM;

    public string ObjectiveName;
    public TriggerType triggerType;

    void Start ()
    {
        LM = GameObject.FindGameObjectWithTag("GameManager").GetComponent<LevelManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        
    }
    
    public void ActivateNext()
    {
        // With this object at index 0, child 1 is the next sibling; a lone child does nothing.
        if (gameObject.transform.parent.childCount > 1)
        {
            gameObject.transform.parent.GetChild(1).gameObject.SetActive(true);
            Destroy(gameObject);
        }
    }

    void Update ()
    {
      
    }
}
