/*
 * Holds dunk definitions from the inspector and the order in which dunks become available and
 * unlock. dunksOrder is the set of available dunks. GetFirstNotUnlockedTrick walks it against
 * PlayerData's unlock state and looks up the matching DunkInfo, and GetOnlyAvailableDunks filters
 * other lists by it. DunkInfo extends TrickInfo, the serialized animation, name and achievement
 * data, with the dunk type used for lookup.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class TricksDB : DBClass {
    public static TricksDB Instance;
    public const bool isDemoMode = false;
	[SerializeField]
	private List<DunkInfo> dunkInfos;

    [SerializeField]
    private List<DunkType> dunksOrder;

    public static DunkType[] defaultDunks = { DunkType.Windmill, DunkType.Star, DunkType.Twine };

	public override void Init(){
		Instance = this;
	}

	public DunkInfo GetDunkInfo(DunkType dunk){
		// Returns the first definition with that type, or null if none exists.
		return dunkInfos.FirstOrDefault (x => x.Type == dunk);
	}

    public int GetTotalTricksCount()
    {
        return dunksOrder.Count;
    }

    public TrickInfo GetFirstNotUnlockedTrick()
    {
        return GetFirstNotUnlockedDunk();
    }

    private TrickInfo GetFirstNotUnlockedDunk()
    {
        foreach (DunkType type in dunksOrder)
        {
            if (!Singleton<PlayerData>.Instance.IsDunkUnlocked(type)) {
                return GetDunkInfo(type);
            }
           
        }
        // Null once every dunk in the order is unlocked; the lookup above also returns null when
        // the first locked dunk has no definition.
        return null;
    }

    public List<DunkType> GetAllAvailableDunks()
    {
        // Returns the serialized list itself, so a caller that changes it changes the available
        // dunks.
        return dunksOrder;
    }

    public List<DunkType> GetOnlyAvailableDunks(List<DunkType> dunksToFilter)
    {
        List<DunkType> availableDunks = new List<DunkType>();
        // Keeps the input order and any repeats; only membership in dunksOrder is checked.
        foreach (DunkType type in dunksToFilter)
        {
            if (dunksOrder.Contains(type))
            {
                availableDunks.Add(type);
            }
        }
        return availableDunks;
    }
}

/// <summary>
/// Serialized, read-only data for one trick: animation id, name text, name object and achievement.
/// </summary>
[System.Serializable]
public class TrickInfo {

	[SerializeField]
	int animationID;

	[SerializeField]
	string dunkNameString;

	[SerializeField]
	GameObject dunkName;

    [SerializeField]
    JalvoVio.RCAchievement achievement;

    public int AnimationID { get { return animationID; } }
	public GameObject DunkName{get{return dunkName;}}
	public string DunkNameString{get{return dunkNameString;}}
    public JalvoVio.RCAchievement Achievement { get { return achievement; } }
}

[System.Serializable]
public class DunkInfo: TrickInfo{

	[SerializeField]
	DunkType type;

	public DunkType Type{get{return type;}}
}
