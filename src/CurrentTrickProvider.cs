/*
 * Reports which DunkType is current through a single getter.
 */
using UnityEngine;


public interface CurrentTrickProvider{
	DunkType GetCurrentDunk();
}
