/*
 * Initializes an object with a callback that takes the MonoBehaviour to destroy.
 */
using System;
using UnityEngine;

public interface IEnviroObject {
	void Init( Action<MonoBehaviour> destroyObject );
}
