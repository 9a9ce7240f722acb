/*
 * Visual and physics model of the ejector. It exposes its left, right and animation-end transforms
 * to EjectorActionObject and passes crash events on to its physics component. Init sets up the
 * physics with the skeleton, then places the model and shifts the owning action object.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using static CommonExtensions;

public class EjectorActionObjectModel : MonoBehaviour {

	[SerializeField]
    private SkeletonAnimation skeletonAnimation;
    public SkeletonAnimation SkeletonAnimation { get { return skeletonAnimation; } }

    [SerializeField]
    private Transform pivot;
	[SerializeField]
	private Transform leftPoint;
	[SerializeField]
	private Transform rightPoint;
    [SerializeField]
    private Transform animEndPoint;

    [SerializeField]
    private ActionObjectPhysic physic;


    public void Init(Transform actionObject, float animationLength, float groundPosition) {
        physic.Init(this.SkeletonAnimation, groundPosition);
        AdjustVisualModel(actionObject, PlayerMoveManager.DEFAULT_RUN_SPEED, animationLength, groundPosition);
    }

    private void AdjustVisualModel(Transform actionObject, float runSpeed, float animationLength, float groundPosition) {
        Vector3 actionObjectPosition = actionObject.position;
        // Places the model so its pivot lands on the action object's original position, then
        // raises it by groundPosition.
        Vector3 playerPosition = actionObjectPosition - (pivot.position - this.transform.position);
        playerPosition = playerPosition.ChangeY(playerPosition.y + groundPosition);
        // The action object moves left by the distance run during the animation. For example,
        // speed 5 and length 0.6 shift it 3 units. The model keeps the pre-shift placement.
        float distance = runSpeed * animationLength;
        actionObject.position -= Vector3.right * distance;
        this.transform.position = playerPosition;
    }

    public Transform GetLeftPoint() {
        return leftPoint;
    }

    public Transform GetRightPoint() {
        return rightPoint;
    }

    public Vector2 GetAnimEndPoint() {
        return animEndPoint.position;
    }

    public void OnPlayerCrash() {
        physic.OnPlayerCrash();
    }
}
