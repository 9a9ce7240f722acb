/*
 * Switches the store lights and the given character's two shadows together, playing the on or off
 * sound only when the light state actually changes.
 */
using System.Linq;
using UnityEngine;

public class ReflectorsManager : MonoBehaviour
{
  [SerializeField]
  private GameObject[] lights;

  /// <summary>
  /// Starts true, so a first TurnOn plays no sound.
  /// </summary>
  private bool isOn = true;

  public void TurnOn(StoreCharacter newCharacter)
  {
    newCharacter.SetLeftShadowState(true);
    newCharacter.SetRightShadowState(true);
    if (!isOn)
    {
      Singleton<SoundManager>.Instance.PlayStoreLightsOn();
    }
    lights.ToList().ForEach(x => x.SetActive(true));
    isOn = true;
  }

  public void TurnOff(StoreCharacter newCharacter)
  {
    newCharacter.SetLeftShadowState(false);
    newCharacter.SetRightShadowState(false);
    lights.ToList().ForEach(x => x.SetActive(false));
    if (isOn)
    {
      Singleton<SoundManager>.Instance.PlayStoreLightsOff();
    }
    isOn = false;
  }
}
