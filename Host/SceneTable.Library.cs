// The scene table's content for the library and the leaderboards.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    // The library: the "All" button opens the category with no id (every book); a page holds two books.
    static void LibraryContent(UnityEngine.SceneManagement.Scene scene)
    {
        var library = Live<Library.LibraryControl>();
        var book = (Component)Field(library, "bookExample"); // the books' template
        book.gameObject.SetActive(false);
        // A book not bought shows its buy button; a bought (or free) one its read buttons.
        ((List<GameObject>)Field(book, "lockElements")).Add(((Component)Field(book, "BuyBnt")).gameObject);
        var unlocked = (List<GameObject>)Field(book, "unLockElements");
        foreach (var read in new[] { "ReadBnt", "ReadBnt2" }) unlocked.Add(((Component)Field(book, read)).gameObject);
        var all = (Library.BookCategory)Engine.Place(typeof(Library.BookCategory), library);
        ((Button)Field(library, "AllCateBnt")).onClick.AddListener(all.OpenBookCategory);
        Set(library, "bookNumberInPage", 2);
    }

    // The leaderboards: the rows' prefab (deeper in the popup than the scene's references reach) is filled as a prefab
    // asset is, with blank rank art, and the avatars use the levels' avatar art: one blank wing and banner for every
    // level.
    static void RankingContent(UnityEngine.SceneManagement.Scene scene)
    {
        var popup = Live<RankingInScenePopup>();
        var holder = new GameObject("prefabs");
        holder.transform.SetParent(popup.transform, false);
        holder.SetActive(false);
        var row = (RankingItemScene)Engine.Place(typeof(RankingItemScene), holder.transform);
        var scroll = Field(popup, "enhancedScrollView1");
        if (Field(scroll, "cellViewPrefab") is Component blank) blank.gameObject.SetActive(false);
        Set(scroll, "cellViewPrefab", row);
        Set(row, "sprIconRanks", new[] { Blank(), Blank(), Blank() }); // the top three
        Set(row, "sprBgRanks", new[] { Blank(), Blank(), Blank(), Blank() }); // the top three, then the others
        var art = Resources.Load<SOAvatar>("SOAvatar");
        if (art.levels.Count == 0)
            art.levels.Add(new SOAvatar.AvatarLevel { level = 0, Wing = Blank(), Banner = Blank() });
        foreach (AvatarDisplay avatar in Object.FindObjectsOfType(typeof(AvatarDisplay), true))
            if (avatar.gameObject.scene.name == scene.name) Set(avatar, "soAvatar", art);
        // A row's avatar writes the player's name in the row's name text.
        foreach (var item in new[] { row, Field(popup, "itemPlayer") }) AvatarTexts(Field(item, "avatar"), Field(item, "txtName"));
    }

    // An avatar that shows the player's name (and level, in that format) in these texts.
    static void AvatarTexts(object avatar, object name, object level = null, string levelFormat = null)
    {
        Set(avatar, "hasTxtName", true);
        Set(avatar, "txtName", name);
        if (level == null) return;
        Set(avatar, "hasTxtLevel", true);
        Set(avatar, "txtLevel", level);
        Set(avatar, "levelFormat", levelFormat);
    }

    static Sprite Blank() => (Sprite)System.Activator.CreateInstance(typeof(Sprite), true);
}
