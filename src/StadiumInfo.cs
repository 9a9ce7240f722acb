/*
 * Reports whether the current section is the last one in the stadium.
 */
using UnityEngine;

public interface StadiumInfo{
	bool IsLastSectionOnStadium();
}
