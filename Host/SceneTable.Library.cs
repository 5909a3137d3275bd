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
}
