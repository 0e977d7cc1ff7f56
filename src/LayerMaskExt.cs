/*
 * ORing in the layer's bit leaves the mask unchanged only when that bit is already set.
 */
using UnityEngine;

public static class LayerMaskExt
{
    public static bool ContainsLayer(this LayerMask layers, int layer)
    {
        return layers == (layers | 1 << layer);
    }
}
