/*
 * Stored material and lean factor pair; the lean factor can also be set at run time.
 */
using UnityEngine;

[CreateAssetMenu]
public class ImageLeanDefinition : ScriptableObject {

	[SerializeField] Material material;
	[SerializeField] Vector2 leanFactor = new Vector2(0,0);

	public Material GetMaterial() {
		return this.material;
	}

	public Vector2 LeanFactor {
		get{
			return this.leanFactor;
		}
		set {
			this.leanFactor = value;
		}
	}
}
