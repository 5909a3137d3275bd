/*
 * Vector3 extensions that jitter a position by a uniform random offset on each axis, using
 * UnityEngine.Random with each bound taken as an absolute value, so the sign of valueRandom does
 * not matter.
 */
using UnityEngine;

public static class CoreExtensions
{
    /// <summary>
    /// Example: (10, 0, 5) with (2, -1, 0) gives x in [8, 12], y in [-1, 1] and z exactly 5.
    /// </summary>
    public static Vector3 RandomVector(this Vector3 vec, Vector3 valueRandom)
    {
        Vector3 randomVector3 = new Vector3();
        randomVector3.x = Random.Range(-Mathf.Abs(valueRandom.x), Mathf.Abs(valueRandom.x));
        randomVector3.y = Random.Range(-Mathf.Abs(valueRandom.y), Mathf.Abs(valueRandom.y));
        randomVector3.z = Random.Range(-Mathf.Abs(valueRandom.z), Mathf.Abs(valueRandom.z));
        randomVector3 += vec;
        return randomVector3;
    }
    
    /// <summary>
    /// y is copied from vec unchanged, and valueRandom.y is ignored.
    /// </summary>
    public static Vector3 RandomVectorXZ(this Vector3 vec, Vector3 valueRandom)
    {
        Vector3 randomVector3 = new Vector3();
        randomVector3.x = Random.Range(-Mathf.Abs(valueRandom.x), Mathf.Abs(valueRandom.x));
        randomVector3.z = Random.Range(-Mathf.Abs(valueRandom.z), Mathf.Abs(valueRandom.z));
        randomVector3 += vec;
        return randomVector3;
    }
}
