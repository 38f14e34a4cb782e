/*
 * Keeps an inspector-filled array of objective records that callers read and overwrite by index;
 * any index outside 0 to getObjectivesCount()-1 throws.
 */
using UnityEngine;

public class ObjectiveManager : MonoBehaviour
{
    [System.Serializable]
    public struct Objectives
    {
        [Header("Objective")]
        public string ObjectiveName;
        public string ObjectiveDescription;
        public float ObjectiveTime;
        bool ObjectiveStatus;
    };

    [SerializeField] Objectives[] objectives;

    public string getObjectiveName(int ObjectiveValue)
    {
        
            // A null name logs a message and yields an empty string instead.
            if (objectives[ObjectiveValue].ObjectiveName != null)
                return objectives[ObjectiveValue].ObjectiveName;
            else
                print("No Objective Found");
        return string.Empty;
    }
    public string getObjectiveDescription(int ObjectiveValue)
    {

        if (objectives[ObjectiveValue].ObjectiveDescription != null)
        return objectives[ObjectiveValue].ObjectiveDescription;
        else
            print("No Objective Found");
        return string.Empty;
    }

    public float getObjectiveTime(int ObjectiveValue)
    {
        // Zero or negative times count as missing, so callers get 0 for them.
        if (objectives[ObjectiveValue].ObjectiveTime > 0)
            return objectives[ObjectiveValue].ObjectiveTime;
        else
            print("No Objective Found");
        return 0;
    }

    public void setObjective(int ObjectiveValue, string Name, string Descrition, float time)
    {

        // Indexing the array writes into the stored struct itself, so these assignments persist
        // without copying the struct back.
        objectives[ObjectiveValue].ObjectiveName = Name;
        objectives[ObjectiveValue].ObjectiveDescription = Descrition;

        objectives[ObjectiveValue].ObjectiveTime = time;
    }


    public int getObjectivesCount()
    {
        return objectives.Length;

    }
}
