/*
 * Classifies a dunk as Left, Right or Center, valued 0, 1 and 2.
 */
using UnityEngine;

public enum DunkQuality {
	Left, Right, Center
}
