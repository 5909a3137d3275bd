/*
 * Holds shared tuning values for the sailing game: animation state names, durations, boat speeds
 * by rank, boat and seat limits, and user-facing error texts.
 */
using UnityEngine;

public class SailingConfig
{
    #region CONFIG

    public static string ANIM_CHAIR_SITTING = "chair_sitting";
    public static string ANIM_BOAT_SITTING = "boat_sitting";
    public static string ANIM_SAILLING = "sailing";
    public static string ANIM_CAPTAIN = "flag_waving";

    public static float TIME_LONG_CLICK = 1f;
    public static float TIME_START_COUNTDOWN = 4f;
    public static float TIME_END_COUNTDOWN = 1f;
    public static float TIME_COUNTDOWN = 3f;
    public static float TIME_SHOW_QUESTION = 2f;
    public static float TIME_SHOW_QUESTION_RESULT = 2f;

    public static float DEFAULT_BOAT_SPEED = 3f;
    /// <summary>
    /// The speeds fall by rank: first is 8, second is 6 and third is 4, and all three are above the
    /// default of 3.
    /// </summary>
    public static float TOP_1_BOAT_SPEED = 8f;
    public static float TOP_2_BOAT_SPEED = 6f;
    public static float TOP_3_BOAT_SPEED = 4f;

    public static float TIME_MOVE_BOAT = 1f;
    public static float TIME_SHOW_RESULT = 1.5f;

    /// <summary>
    /// CreateBoats rejects a boat count above this and a seat count above NUMBER_SLOT_BOAT, and its
    /// lower seat bound is a fixed 3.
    /// </summary>
    public static int NUMBER_BOAT = 4;

    public static int NUMBER_SLOT_BOAT = 6;

    /// <summary>
    /// SailingData.HandleMessageCode returns these texts for failed joins, and it falls back to
    /// NONE for any code it does not map.
    /// </summary>
    public static string NONE = "Phòng không tồn tại";
    public static string FULL_ROOM = "Phòng đã đầy";
    public static string WRONG_PASSWORD = "Sai mật khẩu";
    public static string FULL_TEAM = "Thuyền đã đủ người chơi. Vui lòng lên thuyền khác";
    public static string ROOM_NOT_OPEN = "Phòng không tồn tại";
    public static string USER_ALREADY_IN_OTHER_TEAM = "Người chơi đã ở thuyền khác";
    #endregion CONFIG
}
