/*
 * Declares an empty class with no fields, methods or behavior.
 */
using UnityEngine;

namespace DentedPixel
{
    public class LeanDummy
    {
    }
}
