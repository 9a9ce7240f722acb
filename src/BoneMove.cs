/*
 * Reports a position, a direction and a velocity as Vector3 values through three getter methods.
 */
using UnityEngine;

public interface BoneMove {
	Vector3 GetCurrentPosition();
	Vector3 GetDirection();
	Vector3 GetVelocity();
}
