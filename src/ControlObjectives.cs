/*
 * Keeps an objectives dropdown open by calling Show on start and on every frame. On start it also
 * sets sp on the Image of the first child of the item text's parent; closeObjectivePopUp hides the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlObjectives : MonoBehaviour {

    public Dropdown ObjectiveList;
    public Dropdown.OptionDataList objectivesList;
    public Dropdown.OptionData objectives;
    public Sprite sp;

    private void Start()
    {
		ObjectiveList.itemText.transform.parent.GetChild (0).gameObject.GetComponent<Image> ().sprite =sp;
        ObjectiveList.Show();
    }
    void Update()
    {
        ObjectiveList.Show();
    }

    public void closeObjectivePopUp()
    {
        this.gameObject.SetActive(false);
    }
}
