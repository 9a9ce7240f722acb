/*
 * Stores the level DB given to Init, then calls Refresh, whose body is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionObjectsMaterialApplier : MonoBehaviour
{
    [SerializeField]
    private Material[] trampolineMaterials;

    private LevelDB levelsDB;

    public void Init (LevelDB levelsDB)
    {
        this.levelsDB = levelsDB;
        Refresh();
    }

    public void Refresh ()
    {

    }
}
