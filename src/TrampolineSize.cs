/*
 * Sizes trampolines as Small, Medium or Big, valued 0 to 2.
 */
using UnityEngine;

public enum TrampolineSize{
	 Small, Medium, Big
}
