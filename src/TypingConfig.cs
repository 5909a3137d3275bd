/*
 * Holds shared typing settings as static fields and constants. The static fields can change at
 * runtime, for example through TypingAuto's popup, while the constants fix animation timings.
 */
using UnityEngine;

public class TypingConfig : MonoBehaviour
{
    public static int TIME_START = 2;
    public static int TIME_END = 3;
    public static string PRE_NAME = "tester";
    public static int SHOT_PERCENT = 50;
    public static string CONTENT_CACHE = string.Empty;
    public static int MAX_LEVEL_TYPING_OFFLINE = 90;

    public const float TIME_BALLOON_MOVE_TO_SHOW = 1f;
    public const float TIME_BALLOON_MOVE_TO_OUT = 0.5f;
    public const float TIME_REST_EACH_BALL = 1.5f;
    public const float TIME_ARROW_MOVE = 0.3f;
    public const float TIME_REST_TO_NEXT_GAME = 60f;

    /// <summary>
    /// The certificate timings are far shorter than the normal ones, for example 0.1 versus 1
    /// second to show a balloon.
    /// </summary>
    public const float TIME_BALLOON_MOVE_TO_SHOW_CERTIFICATE = 0.1f;
    public const float TIME_BALLOON_MOVE_TO_OUT_CERTIFICATE = 0.05f;
    public const float TIME_REST_EACH_BALL_CERTIFICATE = 0.15f;
    public const float TIME_ARROW_MOVE_CERTIFICATE = 0.08f;

    public const float TIME_DELAY_SHOW_LAST_BALL = 1f;
    public const float TIME_DELAY_HIDE_BOARD = 0.3f;
}
