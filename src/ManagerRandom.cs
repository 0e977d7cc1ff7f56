using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps its own counter so that, from the same starting seed, the same series of calls gives the
/// same results.
/// </summary>
public class ManagerRandom : MonoBehaviour {
    int seed;
    int seedMax = 100000;
    // Call this instead of UnityEngine.Random.Range for more consistent runs.
    // It uses our seed and generates a new seed for the random factory.
    public int Range(int min, int max)
    {
        // Every call moves the counter on and reseeds Unity's generator, so each result depends
        // only on the seed and how many calls came before it.
        seed++;
        SetSeed(seed);
        return Random.Range(min, max);
    }

    public void ShuffleList<T>(IList<T> list)
    {
        seed++;
        SetSeed(seed);
        list.Shuffle();
    }

    public void SetSeedRandomly()
    {
        // Gives a starting seed in [0, seedMax); reseeding then keeps it in that range.
        seed = Random.Range(0, seedMax);
    }

    public void SetSeed(int _seed)
    {
        seed = _seed;
        // Keeps the seed below seedMax, so after 99999 the next call wraps to 0 and the series
        // repeats. A negative seed stays negative.
        seed = seed % seedMax;
        Random.InitState(seed);
    }
}
