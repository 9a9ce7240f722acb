/*
 * Plays a burst of 20 coins that fly outward, slow down, then home in on a target; each coin is
 * destroyed with a sound once it is close. RunAnimation respawns the coins and sets a scale factor
 * from the parent canvas, and Update moves every live coin each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class VideoGiftAnimation : MonoBehaviour
{
	private class Coin
	{
		public Transform transform;
		public Vector2 velocity;
		public float velocityFactor = 1;
		public float pullFactor;
		public float timeToPull = 1;
	}

	[SerializeField]
	private GameObject prefab;
	[SerializeField]
	private AnimationCurve velocityCurve;
	[SerializeField]
	private Transform target;

	private List<Coin> coins;
	private float scaleFactor;

	public void RunAnimation()
	{
		SpawnCoins();

		// Canvas scale relative to 0.635, so distances and speeds follow screen size; at 0.635 the
		// factor is 1.
		scaleFactor = (GetComponentInParent<Canvas>().transform.lossyScale.x / 0.635f);
	}

	private void Update()
	{
		if (coins != null)
		{
			List<Coin> toRemove = new List<Coin>();
			foreach (Coin coin in coins)
			{
				Vector2 goalPosition = coin.transform.position + (Vector3)coin.velocity * velocityCurve.Evaluate(coin.velocityFactor) * Time.deltaTime * scaleFactor;
				coin.velocityFactor -= Time.deltaTime / 0.35f;
				coin.velocityFactor = Mathf.Clamp(coin.velocityFactor, 0, 1);

				coin.timeToPull -= Time.deltaTime;
				Vector2 targetPosition = (Vector2)(target.position - coin.transform.position).normalized;
				float distance = Vector2.Distance((Vector2)target.position, (Vector2)coin.transform.position);

				// The step toward the target grows as the coin nears it: at a scaled distance of
				// 1000 it is 2, at 1 it is 22, each times scaleFactor.
				Vector2 pullGoal = (Vector2)coin.transform.position + targetPosition * scaleFactor * 20 * (0.1f + Mathf.InverseLerp(1000, 1, distance / scaleFactor));
				if (coin.timeToPull <= 0)
				{
					coin.pullFactor += (Time.deltaTime * 2);
				}

				// pullFactor rises by 2 per second once timeToPull runs out, so the coin is fully
				// on the pull path within 0.5 s. Lerp clamps any value above 1.
				coin.transform.position = Vector2.Lerp(goalPosition, pullGoal, coin.pullFactor);
				if (Vector2.Distance(coin.transform.position, target.position) < 30 * scaleFactor)
				{
					Destroy(coin.transform.gameObject);
					toRemove.Add(coin);

					Singleton<SoundManager>.Instance.PlayVideoGiftCoin();
				}
			}
			// Removal waits until after the loop, because changing a list inside its foreach
			// throws.
			foreach (Coin coin in toRemove)
			{
				coins.Remove(coin);
			}
		}
	}

	private void SpawnCoins()
	{
		ClearCoins();
		for (int i = 0; i < 20; i++)
		{
			Coin coin = new Coin();
			coin.transform = Instantiate(prefab, transform).transform;
			coin.transform.position = transform.position;
			coin.transform.SetAsFirstSibling();
			coin.transform.localScale = Vector3.one * 0.6f;

			// The angle lies between 345 and 395 degrees, with sine as x, so coins go up and
			// spread from slightly left to right.
			float degrees0To360 = 315 + Random.Range(30f, 80f);
			Vector2 degreesVector = new Vector2(Mathf.Sin(degrees0To360 * Mathf.Deg2Rad),
											 Mathf.Cos(degrees0To360 * Mathf.Deg2Rad));
			coin.velocity = degreesVector;

			float deltaPercent = 0.5f;
			coin.velocity *= 1200 * Random.Range(1 - deltaPercent, 1 + deltaPercent);

			float timePercent = 0.5f;			
			coin.timeToPull = 0.5f * Random.Range(1 - timePercent, 1 + timePercent);

			coins.Add(coin);
		}
	}

	private void ClearCoins()
	{
		if (coins != null)
		{
			foreach (Coin coin in coins)
			{
				Destroy(coin.transform.gameObject);
			}
		}
		coins = new List<Coin>();
	}
}
