/*
 * Returns an ActionObject relative to the current one, and a caller that omits offset passes 0.
 */
using UnityEngine;

public interface CurrentActionObject{
	ActionObject GetCurrentActionObject( int offset = 0 );
}
