/*
 * Creates and tracks background node instances from a prefab list. The first node always comes
 * from entry 0, and later ones are picked at random from the remaining entries. Every instance is
 * parented to this object and recorded so Clear or ReturnLayerNode can destroy it. Init must run
 * first, since it creates the tracking list.
 */
using UnityEngine;
using System.Collections.Generic;

public class LayerSelector : MonoBehaviour
{
    [SerializeField]
    private List<LayerNode> layersNode;

    private List<LayerNode> instantiatedNodes;

    public void Init()
    {
        instantiatedNodes = new List<LayerNode>();
    }

    public void Clear()
    {
        foreach (var node in instantiatedNodes)
            DestroyLayerNode(node);

        instantiatedNodes.Clear();
    }

    public LayerNode GetFirstNode()
    {
        // Random.Range(0, 0) returns 0, so the opening node is always the first prefab.
        LayerNode output = GetNewLayerNode(0, 0);
        instantiatedNodes.Add(output);

        return output;
    }

    public LayerNode SpawnNode()
    {
        // Integer Random.Range excludes the upper bound, so this picks an index from 1 to Count-1
        // and needs at least two prefabs.
        LayerNode output = GetNewLayerNode(1, layersNode.Count);
        instantiatedNodes.Add(output);

        return output;
    }

    public void ReturnLayerNode(LayerNode layerNode)
    {
        instantiatedNodes.Remove(layerNode);
        DestroyLayerNode(layerNode);
    }

    private LayerNode GetNewLayerNode(int fromID, int toID)
    {
        var randomObject = layersNode[Random.Range(fromID, toID)];
        var go = Instantiate<GameObject>(randomObject.gameObject, transform);

        return go.GetComponent(typeof(LayerNode)) as LayerNode;
    }

    /// <summary>
    /// Immediate destruction removes the object at once, so nodes cleared on restart are gone
    /// before new ones spawn in the same frame.
    /// </summary>
    private void DestroyLayerNode(LayerNode layerNode) => DestroyImmediate(layerNode.gameObject);
}
