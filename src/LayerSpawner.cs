/*
 * Keeps a chain of background nodes ahead of the camera for one layer. Init stores the camera, its
 * left pivot and the level data. Restart destroys the old chain, places a first node at the
 * screen's left edge plus offset, appends random nodes end to start until layerReserve are alive,
 * and turns recycling on. While working, Update moves the leftmost node to the end once the
 * camera's left pivot passes its endPoint, so the same instances scroll forever. Stop and Continue
 * only toggle that check.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Serialization;

public class LayerSpawner : MonoBehaviour
{
    /// <summary>
    /// FormerlySerializedAs lets data stored under leftDownCorner load into this field.
    /// </summary>
    [SerializeField, FormerlySerializedAs("leftDownCorner")]
    private Vector2 offset;
    /// <summary>
    /// Number of nodes alive in the chain at once; Restart fills up to it.
    /// </summary>
    [SerializeField]
    private int layerReserve;
    [SerializeField]
    private LayerSelector layerSelector;

    /// <summary>
    /// Written per child spawner by TribuneController and applied to fan nodes as they are spawned.
    /// </summary>
    public Color tintColor;

    private Transform cameraStartPivot;
    private Camera cameraBG;
    private LevelDB levelsDB;

    private List<LayerNode> layers;

    private bool working;

    public void Init(Camera cam, LevelDB levelsDB)
    {
        cameraBG = cam;
        this.levelsDB = levelsDB;

        cameraStartPivot = cameraBG.GetComponent<CameraController>().GetLeftPivot();
        layerSelector.Init();
        layers = new List<LayerNode>();
    }

    private void Update()
    {
        if (working)
        {
            // layers[0] is always the leftmost node because nodes are only appended at the end;
            // Update relies on Restart having filled the list.
            if (cameraStartPivot.position.x > layers[0].GetEndPoint().x)
                RespawnFirstNodeOnEnd();
        }
    }

    public void Stop()
    {
        working = false;
    }

    public void Continue()
    {
        working = true;
    }

    public void Restart()
    {
        ClearLevel();
        SpawnStart();
        working = true;
    }

    private void ClearLevel()
    {
        layerSelector.Clear();
        layers.Clear();
    }

    private void SpawnStart()
    {
        LayerNode node = layerSelector.GetFirstNode();
        node.Init(offset, levelsDB, cameraBG);
        node.SetAsFirst();

        layers.Add(node);

        while(layers.Count < layerReserve)
            SpawnSingleNode();

        TribuneSorting sorting = GetComponent<TribuneSorting>();
        if (sorting != null)
            sorting.Init();

        // SpawnSingleNode tints the rest, so every fan node in the initial chain carries the tint,
        // and recycled nodes keep it.
        if (node is TribuneFanNode)
            (node as TribuneFanNode).GetComponent<TribunePeopleManager>().SetFansInitialTint(tintColor);
    }

    private void SpawnSingleNode()
    {
        LayerNode node = layerSelector.SpawnNode();
        node.Init(offset, levelsDB, cameraBG);
        node.SetBehind(layers[layers.Count - 1]);
        layers.Add(node);

        if (node is TribuneFanNode)
            (node as TribuneFanNode).GetComponent<TribunePeopleManager>().SetFansInitialTint(tintColor);
    }

    private void RespawnFirstNodeOnEnd()
    {
        LayerNode firstNode = layers[0];

        layers.Remove(firstNode);
        // Recycling reuses the instance with its random prefab, so the chain's node sequence
        // repeats every layerReserve nodes.
        firstNode.SetBehind(layers[layers.Count - 1]);
        layers.Add(firstNode);
    }

    private void RemoveFirstNode()
    {
        LayerNode firstNode = layers[0];
        layerSelector.ReturnLayerNode(firstNode);

        layers.RemoveAt(0);
    }
}
