/*
 * Read-only view of a Unity Transform's position and rotation; SetTransform swaps the target, and
 * later reads follow the new one.
 */
using UnityEngine;

public class PlayerTransform
{
    private Transform transform;

	public PlayerTransform (Transform targetTransform)
    {
        this.transform = targetTransform;
	}

    public Vector3 position
    {
        get { return transform.position; }
    }

    public Quaternion rotation
    {
        get { return transform.rotation; }
    }

    public void SetTransform(Transform targetTransform)
    {
        this.transform = targetTransform;
    }
}
