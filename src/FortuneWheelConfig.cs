/*
 * Holds spin tuning set in the Inspector (turn multiplier, duration and easing curve), which
 * FortuneWheel reads through the static Instance set in Awake.
 */
using UnityEngine;

public class FortuneWheelConfig : MonoBehaviour
{
    [Range(1, 5)] public int SpeedMultiplier;
    [Range(2, 10)] public int Duration;
    public bool TmedTurn;
    public int[] prizes = new int[8];

    public AnimationCurve AnimationCurve;

    private static FortuneWheelConfig _instance;
    public static FortuneWheelConfig Instance;

    void Awake()
    {
        Instance = this;

    }
}  
