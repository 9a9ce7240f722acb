/*
 * Provides Spine helper types: an abstract constraint component that, when enabled, finds the
 * SkeletonUtilityBone on its own object and the nearest SkeletonUtility in its parents, registers
 * itself there, and unregisters when disabled; plus two property attributes that hold field-name
 * strings.
 */
using UnityEngine;

namespace Spine.Unity {
  [RequireComponent(typeof(SkeletonUtilityBone))]
  [ExecuteInEditMode]
  public abstract class SkeletonUtilityConstraint : MonoBehaviour {
         protected SkeletonUtilityBone utilBone;
         protected SkeletonUtility skeletonUtility;

         public abstract void DoUpdate ();

         protected virtual void OnEnable () {
                  utilBone = GetComponent<SkeletonUtilityBone>();
                  // Registration dereferences this lookup, so enabling needs a SkeletonUtility on
                  // this object or one of its parents.
                  skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
                  skeletonUtility.RegisterConstraint(this);
         }

         protected virtual void OnDisable () {
                  skeletonUtility.UnregisterConstraint(this);
         }
  }
  
  public abstract class SpineAttributeBase : PropertyAttribute {
    public string dataField = string.Empty;
    public string startsWith = string.Empty;
  }
  
  public class SpineAtlasRegion : PropertyAttribute {
    public string atlasAssetField;

    public SpineAtlasRegion (string atlasAssetField = "") {
      this.atlasAssetField = atlasAssetField;
    }
  }
}
