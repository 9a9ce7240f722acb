/*
 * Names three tutorial versions, V1 to V3, valued 0 to 2.
 */
using UnityEngine;

public enum TutorialVersion{
	V1, V2, V3
}
