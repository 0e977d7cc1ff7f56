/*
 * Grows a caller-held world-space rectangle to cover a sprite renderer's bounds. When asked, it
 * also covers the bounds of descendants reached through children that carry their own
 * SpriteRenderer.
 */
using System;

using UnityEngine;

public static class SpriteRendererExt
{
    /// <summary>
    /// Callers must seed the min values high and the max values low, because each value only ever
    /// moves outward.
    /// </summary>
    public static void GetActiveBounds(this SpriteRenderer instance, ref float minX, ref float minY, ref float maxX, ref float maxY,
    bool includeChildren = false, Func<GameObject, Sprite, bool> shouldIgnoreSprite = null)
    {
        // The predicate only leaves out this sprite's own bounds; its children are still visited
        // below.
        if (shouldIgnoreSprite == null || !shouldIgnoreSprite(instance.gameObject, instance.sprite))
        {
            // World minimum X (is the local minimum X + position in world space of the gameobjects transform)
            if (instance.bounds.min.x < minX)
                minX = instance.bounds.min.x;

            // World minimum Y
            if (instance.bounds.min.y < minY)
                minY = instance.bounds.min.y;

            // World max X
            if (instance.bounds.max.x > maxX)
                maxX = instance.bounds.max.x;

            // World max Y
            if (instance.bounds.max.y > maxY)
                maxY = instance.bounds.max.y;
        }

        if (!includeChildren)
            return;

        int childCount = instance.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            SpriteRenderer spriteRenderer = instance.transform.GetChild(i).GetComponent<SpriteRenderer>();
            // A child without a SpriteRenderer ends the descent on that branch, even if its own
            // children have one.
            if (spriteRenderer)
                GetActiveBounds(spriteRenderer, ref minX, ref minY, ref maxX, ref maxY, includeChildren, shouldIgnoreSprite);
        }
    }
}
