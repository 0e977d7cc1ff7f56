using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// A shot in flight (the Prefabs/Projectile component). ActionProjectile creates it facing its
/// target, moves it, and calls DestroyAfterTime when it lands.
/// </summary>
public class ControllerProjectile : MonoBehaviour
{
    /// <summary>
    /// Directional keeps the sprite facing its flight.
    /// </summary>
    public enum SpriteType { Directional }

    public SpriteRenderer spriteRenderer;
    public TrailRenderer trailRenderer;
    public ParticleSystem particles;
    public Light2D lightPoint;

    [Header("OPTIONS")]
    public float frameTime = 0.05f;
    /// <summary>
    /// Seconds the landed projectile is kept so its trail and particles can fade.
    /// </summary>
    public float destroyDelay = 1f;

    List<Sprite> sprites = new List<Sprite>();
    int spriteNumber;
    float timer;
    bool landed;

    /// <summary>
    /// With several sprites the projectile loops through them, one every frameTime seconds.
    /// </summary>
    public void SetSprites(List<Sprite> _sprites, SpriteType _spriteType)
    {
        sprites = _sprites;
        spriteNumber = 0;
        timer = frameTime;
        spriteRenderer.sprite = sprites[0];
    }

    public void SetSprite(Sprite sprite, SpriteType _spriteType)
    {
        SetSprites(new List<Sprite> { sprite }, _spriteType);
    }

    void Update()
    {
        if (landed)
        {
            return;
        }

        if (sprites.Count <= 1)
        {
            return;
        }
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = frameTime;
            spriteNumber = (spriteNumber + 1) % sprites.Count;
            spriteRenderer.sprite = sprites[spriteNumber];
        }
    }

    /// <summary>
    /// Hides the sprite and light at once and destroys the object destroyDelay seconds later.
    /// </summary>
    public void DestroyAfterTime()
    {
        landed = true;
        spriteRenderer.enabled = false;
        lightPoint.gameObject.SetActive(false);
        Invoke("DestroyProjectile", destroyDelay);
    }

    void DestroyProjectile()
    {
        Destroy(gameObject);
    }
}
