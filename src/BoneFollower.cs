/*
 * Samples a named Spine bone's world position every physics step, keeping both the previous and
 * the current sample. Direction and velocity come from the difference between those two samples.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class BoneFollower : MonoBehaviour, BoneMove
{
    private string bone;
    private SkeletonAnimation skeleton;

    private Vector3 lastPosition;
    private Vector3 currentPosition;

    public void Init(SkeletonAnimation skeleton, string bone)
    {
        this.skeleton = skeleton;
        this.bone = bone;
        Refresh();
        // Setting the last sample equal to the current one makes direction and velocity zero until
        // the first FixedUpdate.
        lastPosition = currentPosition;
    }

    void FixedUpdate()
    {
        Refresh();
    }

    private void Refresh()
    {
        lastPosition = currentPosition;
        // Shifts the old current sample into lastPosition before reading the bone again. The bone
        // is looked up by name on each call.
        currentPosition = skeleton.Skeleton.FindBone(bone).GetWorldPosition(skeleton.transform);
    }

    public Vector3 GetCurrentPosition()
    {
        return currentPosition;
    }

    public Vector3 GetDirection()
    {
        return (currentPosition - lastPosition).normalized;
    }

    public Vector3 GetVelocity()
    {
        return (currentPosition - lastPosition) / Time.deltaTime;
    }
}
