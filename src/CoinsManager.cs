/*
 * Creates the coin spawner in Init, then positions and starts each spawned coin's animation.
 * Restart is passed on to the spawner.
 */
using UnityEngine;

public class CoinsManager : MonoBehaviour, CoinSpawner
{
    [SerializeField]
    private GameObject prefab;

    private EnviroObjectsManager<Coin> spawner;

    public void Init()
    {
        spawner = new EnviroObjectsManager<Coin>();
        spawner.Init(prefab, transform);
    }

    public void Restart()
    {
        spawner.Restart();
    }

    public Coin SpawnCoin(Vector2 position)
    {
        Coin coin = spawner.SpawnObject();
        coin.CustomInit(position);
        return coin;
    }
}
