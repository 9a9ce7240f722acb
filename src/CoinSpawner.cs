/*
 * Creates a Coin at a given 2D position and returns it to the caller.
 */
using UnityEngine;

public interface CoinSpawner{
	Coin SpawnCoin( Vector2 position );
}
