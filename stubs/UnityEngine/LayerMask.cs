// Stand-in for Unity's UnityEngine.LayerMask: layer names of the project's tag manager.
namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers, then the project's user layer that the scripts name.
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Player" };

        /// <summary>The layer index of that name; -1 when no layer has it.</summary>
        public static int NameToLayer(string layerName) { return layerName == null ? -1 : System.Array.IndexOf(names, layerName); }
    }
}
