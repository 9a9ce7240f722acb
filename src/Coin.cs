/*
 * Pooled coin effect whose scale and rise follow two curves over a two-second lifetime. At the end
 * it hands itself to the removal callback given in Init.
 */
using UnityEngine;
using System.Collections;
using System;

public class Coin : MonoBehaviour, IEnviroObject
{
	[SerializeField]
	private AnimationCurveScaled scaleCurve;
	[SerializeField]
	private AnimationCurveScaled moveCurve;

	private Vector2 startPosition;
	private Action<MonoBehaviour> deleteAndDestroyCoin;
	private float lifeTime = 2f;
	/// <summary>
	/// Starts 0.7 units above the spawn position before the move curve adds its own rise.
	/// </summary>
	private Vector2 startOffset = new Vector2 (0f, 0.7f);

	public void Init(Action<MonoBehaviour> destroyCoin)
	{
		deleteAndDestroyCoin = destroyCoin;
	}

	public void CustomInit(Vector2 position)
	{
		startPosition = position;
		StartCoroutine (LifeTimeCor ());
	}

	private IEnumerator LifeTimeCor() 
	{

		float phase = 0f;
		while (phase < 1f)
		{
			SetVisuals(phase);
			phase += Time.deltaTime / lifeTime;
			yield return null;
		}
		// Phase can overshoot 1 on the last frame, so the final pose is applied at exactly 1
		// before removal.
		SetVisuals(1f);
		deleteAndDestroyCoin(this);
	}

	private void SetVisuals(float phase)
	{
		transform.localScale = scaleCurve.Evaluate(phase) * Vector3.one;
        transform.position = startPosition + startOffset + moveCurve.Evaluate(phase) * Vector2.up;
	}
}
