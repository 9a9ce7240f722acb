/*
 * Spawns DunkMessage objects, optionally from a given prefab, plus a separate too-early message.
 */
using UnityEngine;

public interface DunkMessageSpawner{
	DunkMessage SpawnDunkMessage( GameObject objectPrefab );
	DunkMessage SpawnDunkMessage();
	DunkMessage SpawnTooEarlyMessage();
}
