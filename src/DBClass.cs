/*
 * Base for data components that DBsInitializer prepares by calling Init.
 */
using UnityEngine;

public abstract class DBClass : MonoBehaviour {
	
	public abstract void Init ();

}
