/*
 * Calls Init on each assigned data component in array order, so a component whose Init relies on
 * another should come after it.
 */
using UnityEngine;

public class DBsInitializer : MonoBehaviour {

	[SerializeField]
	DBClass[] dbs;
	
	public void Init(){
		foreach (DBClass db in dbs) {
			db.Init();
		}
	}
}
