/// <summary>
/// Linear search using Equals that skips null elements, so a null needle always returns false.
/// </summary>
public static class ArrayExt
{
    public static bool Contains<T>(this T[] haystack, T needle)
    {
        for (int i = 0, len = haystack.Length; i < len; i++)
            if (haystack[i] != null && haystack[i].Equals(needle))
                return true;
        return false;
    }
}
