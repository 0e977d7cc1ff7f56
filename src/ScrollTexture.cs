/*
 * Scrolls the sprite's texture by adding scrollX and scrollY per second to running totals and
 * writing them to the main texture offset every frame.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
        public float scrollX = 1f;
        public float scrollY = 1f;

        private Material _material;

        private float currentscrollX;
        private float currentscrollY;

        void Start()
        {
            // Reading material gives this renderer its own material instance, so other sprites
            // keep their offset.
            _material = GetComponent<SpriteRenderer>().material;
        }

        void Update()
        {
          currentscrollX += scrollX * Time.deltaTime;
          currentscrollY += scrollY * Time.deltaTime;
            _material.mainTextureOffset = new Vector2(currentscrollX, currentscrollY);
        }
}
