/*
 * Tribune layer node that, during Init, hands the level's fan textures and random fan textures to
 * its TribunePeopleManager.
 */
using UnityEngine;

public class TribuneFanNode : LayerNode
{
  protected override void InitConcrete()
  {
    base.InitConcrete();
    GetComponent<TribunePeopleManager>().Init(levelDB.GetFanTextures(), levelDB.GetRandomFanTextures());
  }
}
