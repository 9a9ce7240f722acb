/*
 * Grades trampoline strength as Normal, Strong or SuperStrong, valued 0 to 2.
 */
using UnityEngine;

public enum TrampolineType{
	Normal, Strong, SuperStrong
}
