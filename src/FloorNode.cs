/*
 * Floor layer node that exposes the sprite renderers in outs and adds no setup of its own during
 * Init.
 */
using UnityEngine;

public class FloorNode : LayerNode
{
  public SpriteRenderer[] outs;

  protected override void InitConcrete()
  {
  }
}
