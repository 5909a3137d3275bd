/*
 * Collects static helpers for formatting money, numbers and durations, cleaning up strings, random
 * picks, enum parsing, touch and UI pointer checks, and layers, plus a few instance members
 * reached through the singleton. Most helpers are independent. The random methods share one
 * System.Random, the pointer check caches the UI layer index in a static field, and the
 * word-masking method reads the instance word list.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Utils : Singleton<Utils>
{
    bool vibrationCustomizable = false;

    private enum VibrationLevel
    {
        Flash,
        Light,
        Medium,
        Heavy
    };

    /// <summary>
    /// Picks the largest matching suffix and floors to decimalAfterDot places; for example,
    /// 2,560,000 with 1 decimal gives 2.5M, 150,000 gives 150K, and anything below 100,000 is
    /// printed whole.
    /// </summary>
    public static string ConvertMoneyToString(long money, int decimalAfterDot = 0)
    {
        if (money >= 1000000000)
        {
            return RoundDown(money / 1000000000.0, decimalAfterDot) + "B";
        }

        if (money >= 1000000)
        {
            return RoundDown(money / 1000000.0, decimalAfterDot) + "M";
        }

        if (money >= 100000)
        {
            return RoundDown(money / 1000.0, decimalAfterDot) + "K";
        }

        return money.ToString();
    }

    /// <summary>
    /// Works in decimal: RoundDown(2.56, 1) multiplies by 10, floors 25.6 to 25 and divides back to
    /// 2.5. Negative numbers floor away from zero.
    /// </summary>
    private static double RoundDown(double number, int decimalPlaces)
    {
        decimal mutiPlyer = (decimal)Math.Pow(10, decimalPlaces);
        return (double)(Math.Floor((decimal)number * mutiPlyer) / mutiPlyer);
    }

    /// <summary>
    /// N0 inserts the current culture's group separator; where that separator is a comma, 1234567
    /// becomes "1.234.567".
    /// </summary>
    public static string ConvertNumberToString(long number, string separator = ".")
    {
        return string.Format("{0:N0}", number).Replace(",", separator);
    }

    /// <summary>
    /// Compares case-insensitively against the logged-in user's display name from Config.
    /// </summary>
    public static bool IsMine(string name)
    {
        return name.ToLower().Equals(Config.Instance.UserInfo.displayName.ToLower());
    }

    /// <summary>
    /// Applies the same case-insensitive test against the user id.
    /// </summary>
    public static bool IsMyUserId(string userId)
    {
        return userId.ToLower().Equals(Config.Instance.UserInfo.id.ToLower());
    }

    /// <summary>
    /// Shifts later items left, then shrinks the array by one, so [a,b,c] at index 0 becomes [b,c].
    /// An index past the end just drops the last item, and an empty array makes Array.Resize throw.
    /// </summary>
    public static void RemoveElement<T>(ref T[] arr, int index)
    {
        for (var i = index; i < arr.Length - 1; i++)
        {
            arr[i] = arr[i + 1];
        }

        Array.Resize(ref arr, arr.Length - 1);
    }

    /// <summary>
    /// Inserts a space before every group of three digits from the right, so "1234567" becomes
    /// "1234 567" and then "1 234 567". Strings under four characters return unchanged.
    /// </summary>
    public static string AddSpaceToCurrency(object value)
    {
        string res = value.ToString();
        if (res.Length < 4)
            return res;

        for (int i = res.Length - 4; i >= 0; i -= 3)
        {
            res = res.Insert(i + 1, " ");
        }

        return res;
    }

    /// <summary>
    /// Appends whole space-separated words, each with a leading space, while they fit. For example,
    /// "ab cd ef" with MaxLength 5 returns " ab cd", because the check does not count the space
    /// about to be added.
    /// </summary>
    public static string CutString(string text, int MaxLength)
    {
        if (text == null)
            return "";

        string[] l = text.Split(' ');
        if (l == null) return "";


        string res = "";
        foreach (string s in l)
        {
            if (res.Length + s.Length > MaxLength)
            {
                return res;
            }
            else res = res + " " + s;
        }

        return res;
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds by powers of 60 and zero-pads each part to
    /// two digits; 3725 gives "01:02:05".
    /// </summary>
    public static string ConvertIntToTimeHH_MM_SS(int duration)
    {
        string timegameString = "";
        for (int i = 2; i >= 0; i--)
        {
            if (i < 2)
                timegameString += ":";

            var d = (int)Mathf.Pow(60, i);
            var tmp = duration / d;
            duration %= d;

            if (tmp > 9)
            {
                timegameString += tmp.ToString();
            }
            else if (tmp > 0)
            {
                timegameString = timegameString + "0" + tmp.ToString();
            }
            else
            {
                timegameString += "00";
            }
        }

        return timegameString;
    }

    /// <summary>
    /// Whole days come first through integer division, followed by the same 60-based split with
    /// unit letters; 90061 gives "01d:01h:01m:01s".
    /// </summary>
    public static string ConvertIntToTimeDD_HH_MM_SS(int duration)
    {
        string timegameString = "";

        double value = duration / 24 / 3600;
        if (value > 9)
            timegameString += value.ToString();
        else if (value > 0)
            timegameString = timegameString + "0" + value.ToString();
        else if (value == 0)
            timegameString += "00";

        timegameString += "d";
        duration = duration % 86400;
      
        for (int i = 2; i >= 0; i--)
        {
            if (i <= 2)
                timegameString += ":";

            var d = (int)Mathf.Pow(60, i);
            var tmp = duration / d;
            duration %= d;

            if (tmp > 9)
            {
                timegameString += tmp.ToString();
            }
            else if (tmp > 0)
            {
                timegameString = timegameString + "0" + tmp.ToString();
            }
            else if (tmp == 0)
            {
                timegameString += "00";
            }

            if (i == 2)
                timegameString += "h";
            else if (i == 1)
                timegameString += "m";
            else if (i == 0)
                timegameString += "s";
        }

        return timegameString;
    }

    public static bool IsValidEmail(string email)
    {
        try
        {
            var addr = new System.Net.Mail.MailAddress(email);
            return addr.Address == email;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Delays in scaled time; the caller runs it with StartCoroutine.
    /// </summary>
    public static IEnumerator IeDelayTimeToDo(float s, Action action)
    {
        yield return new WaitForSeconds(s);
        action?.Invoke();
    }

    /// <summary>
    /// Shared by RandomFloat, RandomInteger and RandomChest.
    /// </summary>
    private static System.Random random = new System.Random();

    public static float RandomFloat(float value)
    {
        // NextDouble lies in [0,1), so the result runs from 0 to value, rounded to one decimal
        // with ties to even; the rounding can reach value itself.
        float res = (float)Math.Round(random.NextDouble() * value, 1, MidpointRounding.ToEven);
        return res;
    }

    public static int RandomInteger(int value)
    {
        // Returns 0 to value minus 1; a negative value throws.
        int res = random.Next(value);
        return res;
    }

    /// <summary>
    /// Walks the cumulative rates against a uniform draw in [0,sum). With rates {50,30,20}, a draw
    /// of 65 passes 50, stops at 80 and returns 1, and any draw at or above 80 falls through to the
    /// last index.
    /// </summary>
    public static int RandomChest(float[] rate, float sum = 100f)
    {
        var number = (float)(random.NextDouble() * sum);
        float t = 0;
        for (int i = 0; i < rate.Length - 1; i++)
        {
            t += rate[i];
            if (t > number)
                return i;
        }

        return rate.Length - 1;
    }

    /// <summary>
    /// Looks up the name case-insensitively; Enum.Parse throws for an unknown name.
    /// </summary>
    public static T ParseEnum<T>(string value)
    {
        return (T)Enum.Parse(typeof(T), value, true);
    }

    /// <summary>
    /// Accepts any integer, including values that match no named member.
    /// </summary>
    public static T ParseEnum<T>(int value)
    {
        return (T)Enum.ToObject(typeof(T), value);
    }

    /// <summary>
    /// Negative input clamps to zero; 75.25 with milliseconds shown gives "01:15:250".
    /// </summary>
    public static string FormatTimeMMSS(float second, bool isShowMilisecond)
    {
        second = Math.Max(second, 0);

        var min = Mathf.FloorToInt(second / 60);
        var sec = Mathf.FloorToInt(second % 60);

        if (isShowMilisecond)
        {
            var msec = second % 1 * 1000;

            return string.Format("{0:00}:{1:00}:{2:000}", min, sec, msec);
        }

        return string.Format("{0:00}:{1:00}", min, sec);
    }

    /// <summary>
    /// Takes minutes, not seconds: 90.5 with seconds shown gives "01:30:30".
    /// </summary>
    public static string FormatTimeHHMMSS(float minute, bool isShowSecond)
    {
        minute = Math.Max(minute, 0);

        var hour = Mathf.FloorToInt(minute / 60);
        var min = Mathf.FloorToInt(minute % 60);

        if (isShowSecond)
        {
            var second = (minute % 1) * 60;

            return string.Format("{0:00}:{1:00}:{2:00}", hour, min, second);
        }

        return string.Format("{0:00}:{1:00}", hour, min);
    }

    /// <summary>
    /// Builds a one-pair JSON-style string, inserting the property and value as given without
    /// escaping.
    /// </summary>
    public static string ConvertToSmallObject(string property = "", string value = "")
    {

        string fullLog = "{";
        fullLog += $"\"{property}\" : \"{value}\"";
        fullLog += "}";

        return fullLog;
    }

    /// <summary>
    /// True only when now is strictly later than saved, so the time of day counts, not just the
    /// date.
    /// </summary>
    public bool IsPassDay(DateTime now, DateTime saved)
    {
        return DateTime.Compare(now, saved) >= 1;
    }

    /// <summary>
    /// Word list read by ReplaceWordCurse.
    /// </summary>
    string[] list = new string[]{"buồi", "buoi", "dau buoi", "daubuoi", "caidaubuoi", "nhucaidaubuoi", "dau boi", "bòi", "dauboi", "caidauboi", "đầu bòy",
"đầu bùi", "dau boy", "dauboy", "caidauboy", "b`", "cặc", "cak", "kak", "kac", "cac", "concak", "nungcak", "bucak", "caiconcac", "caiconcak", "cu", "cặk", "cak", "dái", "giái", "zái",
"kiu", "cứt", "cuccut", "cutcut", "cứk", "cuk", "cười ỉa", "cười ẻ", "đéo", "đếch", "đếk", "dek", "đết", "đệt", "đách", "dech", "deo", "đel", "đél", "del", "dell ngửi", "dell ngui",  "dell chịu", "dell chiu", "dell hiểu", "dell hieu", "dellhieukieugi",
"dell nói", "dell noi", "dellnoinhieu", "dell biết", "dell biet", "dell nghe", "dell ăn", "dell an", "dell được", "dell duoc", "dell làm", "dell lam", "dell đi", "dell di", "dell chạy", "dell chay", "deohieukieugi", "địt", "đm", "dm",
"đmm", "dmm", "đmmm", "dmmm", "đmmmm", "dmmmm", "đmmmmm", "dmmmmm", "đcm", "dcm", "đcmm", "dcmm", "đcmmm", "dcmmm", "đcmmmm", "dcmmmm", "đệch", "đệt", "dit", "dis", "diz", "đjt", "djt", "địt mẹ", "địt mịe",
"địt má", "địt mía", "địt ba", "địt bà", "địt cha", "địt con", "địt bố", "địt cụ", "dis me", "disme", "dismje", "dismia", "dis mia", "dis mie", "đis mịa", "đis mịe", "ditmemayconcho", "ditmemay", "ditmethangoccho", "ditmeconcho",
"dmconcho", "dmcs", "ditmecondi", "ditmecondicho", "đụ", "đụ mẹ", "đụ mịa", "đụ mịe", "đụ má", "đụ cha", "đụ bà", "đú cha", "đú con mẹ", "đú má", "đú mẹ", "đù cha", "đù má", "đù mẹ", "đù mịe", "đù mịa", "đủ cha", "đủ má",
"đủ mẹ", "đủ mé", "đủ mía",  "đủ mịa", "đủ mịe", "đủ mie", "đủ mia", "đìu", "đờ mờ", "đê mờ",  "đờ ma ma", "đờ mama", "đê mama", "đề mama", "đê ma ma", "đề ma ma",
"dou", "doma", "duoma", "dou má", "duo má", "dou ma", "đou má", "đìu má", "á đù", "á đìu", "đậu mẹ", "đậu má", "đĩ", "di~", "đuỹ", "điếm", "cđĩ", "cdi~",
"đilol", "điloz", "đilon", "diloz", "dilol", "dilon", "condi", "condi~", "dime", "di me", "dimemay", "condime", "condimay", "condimemay", "con di cho", "con di cho",
"condicho", "bitch", "biz", "bít chi", "con bích", "con bic", "con bíc", "con bít", "phò","4`", "lồn","l`", "loz", "lìn", "nulo", "ml", "matlon", "cailon", "matlol", "matloz", "thml",
"thangmatlon", "thangml", "đỗn lì", "tml", "thml", "diml", "dml", "hãm", "xàm lol", "xam lol", "xạo lol", "xao lol", "con lol", "ăn lol", "an lol", "mát lol", "mat lol",
"cái lol", "cai lol", "lòi lol", "loi lol", "ham lol", "củ lol", "cu lol", "ngu lol", "tuổi lol", "tuoi lol", "mõm lol", "mồm lol", "mom lol", "như lol", "nhu lol",
"nứng lol", "nung lol", "nug lol", "nuglol", "rảnh lol", "ranh lol", "đách lol", "dach lol", "mu lol", "banh lol", "tét lol", "tet lol", "vạch lol", "vach lol",
"cào lol", "cao lol", "tung lol", "mặt lol", "mát lol", "mat lol", "xàm lon", "xam lon", "xạo lon", "xao lon", "con lon", "ăn lon", "an lon", "mát lon", "mat lon",
"cái lon", "cai lon", "lòi lon", "loi lon", "ham lon", "củ lon", "cu lon", "ngu lon", "tuổi lon", "tuoi lon", "mõm lon", "mồm lon", "mom lon", "như lon", "nhu lon",
"nứng lon", "nung lon", "nug lon", "nuglon", "rảnh lon", "ranh lon", "đách lon", "dach lon", "mu lon", "banh lon", "tét lon", "tet lon", "vạch lon", "vach lon",
"cào lon", "cao lon", "tung lon", "mặt lon", "mát lon", "mat lon", "cái lờ", "cl","clgt", "cờ lờ gờ tờ", "cái lề gì thốn", "đốn cửa lòng", "sml", "sapmatlol", "sapmatlon",
"sapmatloz", "sấp mặt", "sap mat", "vlon", "vloz", "vlol", "vailon", "vai lon", "vai lol", "vailol", "nốn lừng", "vcl", "vl", "vleu",
"chịch", "chich", "vãi", "v~", "đụ", "nứng", "nug", "đút đít", "chổng mông", "banh háng", "xéo háng", "xhct", "xephinh", "la liếm", "đổ vỏ", "xoạc", "xoac", "chich choac", "húp sò",
"fuck", "fck", "đụ", "bỏ bú", "buscu", "ngu", "óc chó", "occho", "lao cho", "láo chó", "bố láo", "chó má", "cờ hó", "sảng", "thằng chó", "thang cho", "thang cho", "chó điên",
"thằng điên", "thang dien", "đồ điên", "sủa bậy", "sủa tiếp", "sủa đi", "sủa càn", "mẹ bà", "mẹ cha mày", "me cha may", "mẹ cha anh", "mẹ cha nhà anh", "mẹ cha nhà mày", "me cha nha may", "mả cha mày", "mả cha nhà mày", "ma cha may", "ma cha nha may", "mả mẹ", "mả cha",
"kệ mẹ", "kệ mịe", "kệ mịa", "kệ mje", "kệ mja", "ke me", "ke mie", "ke mia", "ke mja", "ke mje", "bỏ mẹ", "bỏ mịa", "bỏ mịe", "bỏ mja", "bỏ mje",
"bo me", "bo mia", "bo mie", "bo mje", "bo mja", "chetme", "chet me", "chết mẹ", "chết mịa", "chết mja", "chết mịe", "chết mie", "chet mia", "chet mie", "chet mja",
"chet mje", "thấy mẹ", "thấy mịe", "thấy mịa", "thay me", "thay mie", "thay mia", "tổ cha", "bà cha mày", "cmn", "cmnl", "tiên sư nhà mày", "tiên sư bố",
"tổ sư"};

    /// <summary>
    /// Joins every list entry into one case-insensitive regex alternation and replaces each match
    /// with "***". Matches are found inside longer words too, since the pattern has no word
    /// boundaries.
    /// </summary>
    public string ReplaceWordCurse(string word)
    {
        var cursesPattern = String.Join("|", list);
        return Regex.Replace(word, cursesPattern, "".PadRight(3, '*'), RegexOptions.IgnoreCase);
    }

    /// <summary>
    /// Looks up the "UI" layer once and caches it, then raycasts through the current EventSystem at
    /// the mouse position and reports a hit on any object in that layer.
    /// </summary>
    public static bool IsPointerOverUIElement()
    {
        if (UILayer == -1)
            UILayer = LayerMask.NameToLayer("UI");

        return IsPointerOverUIElement(GetEventSystemRaycastResults());
    }

    static bool IsPointerOverUIElement(System.Collections.Generic.List<RaycastResult> eventSystemRaysastResults)
    {
        for (int index = 0; index < eventSystemRaysastResults.Count; index++)
        {
            if (eventSystemRaysastResults[index].gameObject.layer == UILayer)
                return true;
        }
        return false;
    }

    static System.Collections.Generic.List<RaycastResult> GetEventSystemRaycastResults()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        System.Collections.Generic.List<RaycastResult> raysastResults = new System.Collections.Generic.List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raysastResults);
        return raysastResults;
    }

    /// <summary>
    /// A value of -1 means the UI layer has not been looked up yet.
    /// </summary>
    private static int UILayer = -1;

    public static string RemoveHtmlTags(string input)
    {
        return Regex.Replace(input, @"<.*?>", string.Empty);
    }

    /// <summary>
    /// Reads 0xRRGGBB, ignoring the top byte and always setting alpha to 1; 0xFF8000 gives (1,
    /// 128/255, 0, 1).
    /// </summary>
    static public Color ColorFromUint(uint hex)
    {
        uint r = (hex >> 16) & 0xFF;  // Extract red
        uint g = (hex >> 8) & 0xFF;   // Extract green
        uint b = (hex) & 0xFF;        // Extract blue

        return new Color(r / 255f, g / 255f, b / 255f, 1);
    }

    void Awake()
    {
    }

    /// <summary>
    /// When the trimmed text is too tall for its rect, grows a prefix one character at a time with
    /// "..." appended until it overflows, then keeps that prefix minus its last character, plus
    /// "...".
    /// </summary>
    public static void ShowThreeDotsWhenOverflow(Text myText)
    {
        string textSave = myText.text;
        textSave = textSave.Trim();

        myText.text = textSave;
        if (myText.preferredHeight > myText.rectTransform.rect.height)
        {
            string startStr = "";
            foreach (char c in textSave)
            {
                startStr += c;
                myText.text = startStr + "...";
                if (myText.preferredHeight > myText.rectTransform.rect.height)
                {
                    startStr = startStr.Substring(0, startStr.Length - 1);
                    startStr += "...";
                    myText.text = startStr;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Vector3 is passed by value, so zeroing y leaves the caller's vectors intact; (0,5,0) to
    /// (3,0,4) gives 5.
    /// </summary>
    public static float LandDistance(Vector3 v1, Vector3 v2)
    {
        v1.y = v2.y = 0;
        return Vector3.Distance(v1, v2);
    }

    /// <summary>
    /// True while the first touch is down and not over a UI object.
    /// </summary>
    public static bool NonUIHold()
    {
        if (Input.touches.Length == 0
            || Input.touches[0].phase == TouchPhase.Canceled
            || Input.touches[0].phase == TouchPhase.Ended
            || EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId))
            return false;

        return true;
    }

    /// <summary>
    /// True only in the frame where the first touch begins off UI.
    /// </summary>
    public static bool NonUITapped()
    {
        if (Input.touches.Length == 0 || Input.touches[0].phase != TouchPhase.Began || EventSystem.current.IsPointerOverGameObject(Input.touches[0].fingerId))
            return false;

        return true;
    }

    /// <summary>
    /// Ignores UI and returns true when the first touch ended or was canceled this frame.
    /// </summary>
    public static bool TouchReleased()
    {
        if (Input.touches.Length == 0 || (Input.touches[0].phase != TouchPhase.Ended
                                          && Input.touches[0].phase != TouchPhase.Canceled))
            return false;

        return true;
    }

    /// <summary>
    /// Requires at least one active touch, otherwise the index throws.
    /// </summary>
    public static Vector2 TouchPosition()
    {
        return Input.touches[0].position;
    }

    /// <summary>
    /// Reports false for any bundle id.
    /// </summary>
    public static bool IsAppInstalled(string bundleId)
    {
        return false;
    }

    /// <summary>
    /// Samples the curve at a uniform random time between its first and last key, so the curve
    /// needs at least one key.
    /// </summary>
    public static float RandomCurveValue(AnimationCurve curve)
    {
        return curve.Evaluate(UnityEngine.Random.Range(curve.keys[0].time, curve.keys[curve.keys.Length - 1].time));
    }

    /// <summary>
    /// Passing true includes go itself and its inactive descendants.
    /// </summary>
    public static void SetLayerRecursively(GameObject go, int layerNumber)
    {
        foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
            trans.gameObject.layer = layerNumber;
    }
}
