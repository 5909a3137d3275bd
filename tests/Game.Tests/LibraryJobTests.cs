// The library and leaderboard jobs (J56-J59): from the world, through the NPCs' dialogs.
using System.Linq;
using Library;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LibraryJobTests
{
    static bool Shown(Play play, string path) => play.Show(path) == "active";

    // TODO: the world's walk to an NPC, once it lands.
    static void TalkTo(Play play, DialogType type)
    {
        var detail = (RoomDetail)ScriptableObject.CreateInstance(typeof(RoomDetail));
        detail.dialogType = type;
        Singleton<PopupRoot>.Instance.ShowRoomUI(detail);
        Assert.True(play.Until(() => RoomUI.Instance && Shown(play, "RoomDialog")));
    }

    static Play OpenLibrary()
    {
        var play = new Play();
        Assert.True(play.EnterWorld());
        TalkTo(play, DialogType.LIBRARY);
        play.Do("click RoomDialog.btnYes");
        Assert.True(play.Until(() => LibraryControl.Instance && play.Show("LibraryControl.pageText") == "1/2"));
        return play;
    }

    [Fact]
    public void J56_the_books_are_listed_by_category_page_and_title()
    {
        using var play = OpenLibrary();
        Assert.Equal("Tấm Cám", play.Show("Book.bookName"));
        play.Do("call LibraryControl.NextClick", "wait 0.5");
        Assert.Equal("2/2", play.Show("LibraryControl.pageText"));
        Assert.Equal("Vì sao trời mưa", play.Show("Book.bookName"));

        play.Do("call BookCategory.OpenBookCategory", "wait 0.5");
        Assert.Equal("1/1", play.Show("LibraryControl.pageText"));
        play.Do("type LibraryControl.searchContents Gióng", "call LibraryControl.SearchClick", "wait 0.5");
        Assert.Equal("Thánh Gióng", play.Show("Book.bookName"));
        Assert.Single(Object.FindObjectsOfType<Book>(), b => b.gameObject.activeInHierarchy);

        play.Do("call LibraryControl.CancelSearchClick", "call LibraryControl.MyBookClick", "wait 0.5");
        Assert.True(Shown(play, "LibraryControl.emptyBook"));
        play.Do("call CloseLibrary.CloseLib", "wait 0.5");
        Assert.False(SceneManager.GetSceneByName("Library").isLoaded);
    }
}
