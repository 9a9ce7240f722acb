/*
 * Fans out calls to every background layer. Init collects all LayerParallax children and
 * initialises each configured LayerSpawner with the camera and level data, so it must run before
 * the other methods that loop over those arrays. Restart resets parallax offsets before respawning
 * nodes. Camera movement goes only to parallax layers, while Stop and Continue only pause or
 * resume the spawners' recycling.
 */
using UnityEngine;

public class LayerManager : MonoBehaviour
{
    [SerializeField]
    private LayerSpawner[] layerSpawners;

    private LayerParallax[] parallaxesLayer;

    public void Init(Camera cam, LevelDB levelDB)
    {
        parallaxesLayer = GetComponentsInChildren<LayerParallax>();

        foreach(var layerSpawner in layerSpawners)
            layerSpawner.Init(cam, levelDB);
    }

    public void Restart()
    {
        foreach(var parallaxLayer in parallaxesLayer)
            parallaxLayer.Restart();

        foreach (var layerSpawner in layerSpawners)
            layerSpawner.Restart();
    }

    public void OnCameraMoved(float delta)
    {
        foreach(var parallaxLayer in parallaxesLayer)
            parallaxLayer.OnCameraMoved(delta);
    }

    public void Stop()
    {
        foreach (var layerSpawner in layerSpawners)
            layerSpawner.Stop();
    }

    public void Continue()
    {
        foreach (var layerSpawner in layerSpawners)
            layerSpawner.Continue();
    }
}
