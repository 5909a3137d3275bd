// The scene table's content for the library and the leaderboards.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneTable
{
    // The library: the "All" button opens the category with no id (every book); a page holds two books.
    static void LibraryContent(UnityEngine.SceneManagement.Scene scene)
    {
        var library = Live<Library.LibraryControl>();
        ((Component)Field(library, "bookExample")).gameObject.SetActive(false); // the books' template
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
    }

    static Sprite Blank() => (Sprite)System.Activator.CreateInstance(typeof(Sprite), true);
}
