// PLACEHOLDER: signatures only, until the real class lands.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;

public class ControllerProjectile : MonoBehaviour
{
	public enum SpriteType { Single }
	public TrailRenderer trailRenderer;
	public ParticleSystem particles;
	public Light2D lightPoint;
	public void SetSprites(List<Sprite> sprites, SpriteType spriteType) { }
	public void SetSprite(Sprite sprite, SpriteType spriteType) { }
	public void DestroyAfterTime() { }
}
