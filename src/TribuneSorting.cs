/*
 * Component that LayerSpawner looks up and initialises after spawning its chain; it holds a
 * sortOrder set in the inspector, default 1.
 */
using UnityEngine;

public class TribuneSorting : MonoBehaviour
{
  [SerializeField]
  int sortOrder = 1;

  public void Init()
  {
  }
}
