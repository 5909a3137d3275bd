/*
 * Holds one shared key string and five word pools for the typing game, rising from single
 * Vietnamese letters and digits to two-word phrases.
 */
using System.Collections.Generic;

public static class ConstTyping {
    /// <summary>
    /// This is a plain static field, not readonly, so reassigning it changes the key for every
    /// reader from then on.
    /// </summary>
    public static string KeyPref = "TypingGameLevel";
    /// <summary>
    /// Level 1 pool: single letters of the Vietnamese alphabet, including ă, â, ê, ô, ơ, ư and đ,
    /// followed by digits.
    /// </summary>
    public static List<string> wordLV1 = new List<string> { "a", "ă", "â", "b", "c", "d", "đ", "e", "ê", "g", "h", "i", "k", "l", "m", "n", "o", "ô", "ơ", "p", "q", "r", "s", "t", "u", "ư", "v", "x", "y", "1", "2", "3", "4", "5", "6", "7", "8", "9", "1","0" };
    /// <summary>
    /// Level 2 pool: short one-syllable words. Several of them differ only by tone mark, such as
    /// bé, bẻ, bẹ, bè and bẽ, so an exact match needs the right diacritic.
    /// </summary>
    public static List<string> wordLV2 = new List<string> { "ve", "be", "co", "bi", "me", "thu", "xe", "bé", "bẻ", "bẹ", "bè", "bẽ", "bê", "bề", "bế", "vẽ", "lê", "hè", "về", "bò", "có", "bó", "cỏ", "cô", "cờ", "cọ", "cá", "nơ", "dê", "đò", "tổ", "thỏ", "nụ", "thư", "chó", "sẻ", "rễ", "kẻ", "sẻ", "ri", "ổi", "xa", "đã", "đá", "gà" };
    /// <summary>
    /// Level 3 pool: longer single syllables with consonant clusters such as ngh, ph, nh and gh,
    /// and with compound vowels.
    /// </summary>
    public static List<string> wordLV3 = new List<string> { "phố", "nhà", "gầy", "ghế", "quê", "già", "ngừ", "nghệ", "ngói", "gái", "dưa", "giữa", "trời", "bơi", "núi", "gởi", "chuối", "bưởi", "bay", "dây", "mèo", "sao", "cau", "cầu", "rìu", "phễu", "hội", "thổi", "chả", "xây", "đẩy", "đáy", "chỉ", "phố", "qua", "dây","vây","ngày","cối","gửi","buổi","tối","còi","coi","moi","mới","khế","trôi","sen","nhện","pin","giun" };
    /// <summary>
    /// Level 4 pool: two-syllable phrases joined by one space, so typing them requires the space
    /// character.
    /// </summary>
    public static List<string> wordLV4 = new List<string> { "vó bè", "bờ hồ", "lò cò", "vơ cỏ", "bi ve", "ba lô", "lá cờ", "ca nô", "bó mạ", "da dê", "đi bộ", "ti vi", "thợ mỏ", "tổ cò", "lá mạ", "da thỏ", "thợ nề", "cá thu", "thứ tự", "đu đủ", "cử tạ", "thủ đô", "thợ xẻ", "xa xa", "chì đỏ", "chả cá", "xe bò", "xe lu", "su su", "rổ rá", "cá rô", "chữ số", "kẽ hở", "khe đá", "kì cọ", "cá kho", "xe chỉ", "phố xá", "nhà lá", "phở bò", "nho khô", "phá cỗ", "nhổ cỏ", "gà ri", "ghế gỗ", "nhà ga", "gà gô", "gồ ghề", "ghi nhớ", "nhà quê", "cụ giả", "quả thị", "giỏ cá", "qua đò", "giã giò", "quà quê","le le","chợ tết","chim cút","sứt răng.", "hoa lan", "lá dày" };
    /// <summary>
    /// Level 5 pool: two-word phrases that reuse many level 3 syllables and add further vowel
    /// groups.
    /// </summary>
    public static List<string> wordLV5 = new List<string> { "y tá", "tre ngà", "cá trê", "trí nhớ", "nhà trẻ", "quả nho", "ý nghĩ", "tờ bìa", "vỉa hè", "lá mía", "tỉa lá", "chia quà", "giữa trưa", "trỉa đỗ", "mua mía", "ngựa tía", "mùa dưa", "nhà ngói", "bé gái", "bói cá", "biển cả", "trái ổi", "bơi lội", "cái chổi", "ngói mới", "thổi còi", "đồ chơi", "lễ hội", "đồi núi", "gởi thư", "cái túi", "gửi quà", "vui vẻ", "ngửi mùi", "tuổi thơ", "đồi núi", "túi lưới", "buổi tối", "tươi cười", "nải chuối", "múi bưởi", "máy bay", "nhảy dây", "cối xay", "vây cá", "ngày hội", "cây cối", "chú mèo", "ngôi sao", "cây cau", "cái cầu", "rau cải", "châu chấu", "lâu sậy", "sáo sậu", "bà cháu", "lưỡi rìu", "cái phễu", "chịu khó", "kêu gọi", "đèn điện", "con yến", "chuồn chuồn", "vươn vai", "sút bóng", "nứt nẻ", "chữ viết", "trái mít", "con vịt", "thời tiết", "đông nghịt", "hiểu biết", "chuột nhắt", "lướt ván", "lấp ló", "dậy sớm", "ra vườn", "lên đồi", "đất trời", "chạy trốn", "chờ đón", "lễ phép", "sạch sẽ"};
}
