/*
 * Foreground layer node that exposes its sprite renderers in content, with no extra setup during
 * Init.
 */
using UnityEngine;

public class ForegroundNode : LayerNode
{
  public SpriteRenderer[] content;

  protected override void InitConcrete()
  {
  }
}
