// The scene table's chat area: the Chat scene's message and user prefabs, its emoji popup, and the HUD mini chat's row.
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class SceneTable
{
    // The Chat scene: a message prefab (with its backgrounds), the user list's row prefab, and the emoji popup (hidden) with a button for each
    // emoji that EmojiConvert knows (0 to 20), its text the emoji's sprite tag.
    static void ChatContent(UnityEngine.SceneManagement.Scene scene)
    {
        var chat = Live<UIChat>();
        CellPrefab<UIChatCellView>(chat, "cellViewPrefab");
        Set(Field(chat, "cellViewPrefab"), "sprBgs", Blank<Sprite>(6)); // another's message: one for each level band
        CellPrefab<UIChatCellViewUser>(Field(chat, "chatUsers"), "cellViewPrefab");
        var emoji = Engine.Place(typeof(PopupEmoji), chat);
        for (int i = 0; i <= 20; i++)
        {
            var button = Engine.Place(typeof(Button), emoji);
            button.gameObject.AddComponent<TextMeshProUGUI>().text = $"<sprite={i}>";
            button.gameObject.AddComponent<FillTextInput>();
        }
        Object.Destroy((GameObject)Field(chat, "popupEmoji"));
        Set(chat, "popupEmoji", emoji.gameObject);
        emoji.gameObject.SetActive(false);
    }

    // The HUD's mini chat: its row prefab.
    static void ChatMiniContent()
    {
        CellPrefab<ChatMiniCellView>(Field(Live<UIChatMini>(), "enhancedScroller"), "cellViewPrefab");
    }

    // A list's row prefab, in place of the blank cell filled in the scene.
    static void CellPrefab<T>(object owner, string field) where T : Component
    {
        if (Field(owner, field) is Component blank) Object.Destroy(blank.gameObject);
        Prefab<T>(owner, field);
    }
}
