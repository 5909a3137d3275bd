// The library and leaderboard jobs (J56-J59): from the world, through the NPCs' dialogs.
using System.Collections.Generic;
using System.Linq;
using Ranking;
using Library;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The tests go from the world to the NPC dialogs; OpenLibrary returns a Play that the caller
/// disposes with using.
/// </summary>
public class LibraryJobTests
{
    static bool Shown(Play play, string path) => play.Show(path) == "active";

    static Play OpenLibrary()
    {
        var play = new Play();
        Assert.True(play.EnterWorld());
        Assert.True(play.OpenNpcDialog(DialogType.LIBRARY));
        play.Do("click RoomDialog.btnYes");
        // Instance is tested as a Unity object, false while it is null. Page 1/2 shows that the
        // first list has arrived.
        Assert.True(play.Until(() => LibraryControl.Instance && play.Show("LibraryControl.pageText") == "1/2"));
        return play;
    }

    static void Search(Play play, string text, string firstTitle)
    {
        play.Do($"type LibraryControl.searchContents {text}", "call LibraryControl.SearchClick");
        // The first Book's title is polled until it shows the expected one, so the call returns
        // only once the results are in.
        Assert.True(play.Until(() => play.Show("Book.bookName") == firstTitle));
    }

    // Clears the search and, once the whole list has come, opens my books: the answers to two lists asked for at once
    // may come in either order.
    static void MyBooks(Play play)
    {
        play.Do("call LibraryControl.CancelSearchClick");
        Assert.True(play.Until(() => play.Show("LibraryControl.pageText") == "1/2"));
        play.Do("call LibraryControl.MyBookClick");
    }

    [Fact]
    public void J56_the_books_are_listed_by_category_page_and_title()
    {
        using var play = OpenLibrary();
        Assert.Equal("Tấm Cám", play.Show("Book.bookName"));
        play.Do("call LibraryControl.NextClick");
        Assert.True(play.Until(() => play.Show("LibraryControl.pageText") == "2/2"));
        Assert.Equal("Vì sao trời mưa", play.Show("Book.bookName"));

        // Category 2 holds one book, so filtering by it leaves a single page; AllCateBnt returns
        // to both pages.
        Assert.Equal("Khoa học", play.Show("BookCategory[2].categoryName"));
        play.Do("call BookCategory[2].OpenBookCategory");
        Assert.True(play.Until(() => play.Show("LibraryControl.pageText") == "1/1"));
        Assert.Equal("Vì sao trời mưa", play.Show("Book.bookName"));
        play.Do("click LibraryControl.AllCateBnt");
        Assert.True(play.Until(() => play.Show("LibraryControl.pageText") == "1/2"));
        Search(play, "Gióng", "Thánh Gióng");
        // After the search, exactly one Book object is active in the hierarchy.
        Assert.Single(Object.FindObjectsOfType<Book>(), b => b.gameObject.activeInHierarchy);

        MyBooks(play);
        // This player owns no book yet, so my books shows the empty notice.
        Assert.True(play.Until(() => Shown(play, "LibraryControl.emptyBook")));
        play.Do("call CloseLibrary.CloseLib");
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("Library").isLoaded));
    }

    [Fact]
    public void J57_a_book_is_bought_with_gold_and_too_little_gold_buys_nothing()
    {
        using var play = OpenLibrary();
        Search(play, "mưa", "Vì sao trời mưa");
        // A book not bought shows its buy button, not its read button.
        Assert.Equal((false, true), (Shown(play, "Book.ReadBnt"), Shown(play, "Book.BuyBnt")));
        play.Do("click Book.BuyBnt");
        // This book costs more gold than the player has: the can't-buy popup shows and the
        // confirmation does not.
        Assert.True(Shown(play, "CanNotBuyBook"));
        Assert.False(Shown(play, "BuyBookConfirm"));
        play.Do("click CanNotBuyBook.cancelBtn");

        Search(play, "Gióng", "Thánh Gióng");
        play.Do("click Book.BuyBnt");
        Assert.True(Shown(play, "BuyBookConfirm"));
        play.Do("click BuyBookConfirm.acceptBtn");
        // After the purchase the client's gold is 1400, and the currency label and the server's
        // record agree. The book is also marked received.
        Assert.True(play.Until(() => Singleton<Config>.Instance.Gold == 1400));
        Assert.Equal("1400", play.Show("UIUserCurrency.txtGold"));
        Assert.True(play.Until(() => play.Get<Book>("Book").bookData.received));
        // A bought book swaps its buy button for the read button.
        Assert.Equal((true, false), (Shown(play, "Book.ReadBnt"), Shown(play, "Book.BuyBnt")));
        Assert.Equal(1400, play.Server.State.FindByUserName("player01").Gold);

        MyBooks(play);
        // My books then holds only the bought book, on one page.
        Assert.True(play.Until(() => play.Show("LibraryControl.pageText") == "1/1" && play.Show("Book.bookName") == "Thánh Gióng"));
    }

    [Fact]
    public void J58_a_book_is_read_page_by_page_and_opens_at_the_last_page_read()
    {
        using var play = OpenLibrary();
        play.Do("click Book.ReadBnt");
        // The first book opens at page 1. One OpenNextPage turns to the spread whose right page is
        // 4, and OpenLastPage to left page 11.
        Assert.True(play.Until(() => play.Show("ReadBookUI.leftpageInput") == "1"));
        play.Do("call ReadBookUI.OpenNextPage");
        Assert.True(play.Until(() => play.Show("ReadBookUI.rightPageInput") == "4"));
        play.Do("call ReadBookUI.OpenLastPage");
        Assert.True(play.Until(() => play.Show("ReadBookUI.leftpageInput") == "11"));
        play.Do("click ReadBookUI.backBtn");
        Assert.False(Shown(play, "ReadBookUI"));
        // Closing the reader stores page 11 for book-1 on the server, and the reopened library
        // later opens the book there.
        Assert.True(play.Until(() => play.Server.State.FindByUserName("player01").Books.GetValueOrDefault("book-1") == 11));

        play.Do("call CloseLibrary.CloseLib");
        Assert.True(play.Until(() => !SceneManager.GetSceneByName("Library").isLoaded));
        Assert.True(play.OpenNpcDialog(DialogType.LIBRARY));
        play.Do("click RoomDialog.btnYes");
        // The library is reopened through the NPC, as a fresh visit, before reading again.
        Assert.True(play.Until(() => LibraryControl.Instance && play.Show("Book.bookName") == "Tấm Cám"));
        play.Do("click Book.ReadBnt");
        Assert.True(play.Until(() => play.Show("ReadBookUI.leftpageInput") == "11"));
    }

    [Fact]
    public void J59_the_leaderboards_rank_the_players_and_show_my_row()
    {
        using var play = new Play();
        Assert.True(play.EnterWorld());
        Assert.True(play.OpenNpcDialog(DialogType.RANKING));
        play.Do("click RoomDialog.btnYes");
        // The WPM button's name is awaited so its data is in place before its onClick is invoked
        // directly.
        Assert.True(play.Until(() => SceneManager.GetSceneByName("Ranking").isLoaded && play.Show("PopupRanking.btnWPM.txtName") != ""));
        play.Do("call PopupRanking.btnWPM.onClick.Invoke");
        Assert.True(play.Until(() => Singleton<RankingDataManager>.Instance.bEDataRevieveRanking != null));
        // UIGlobal is unloaded while the ranking is shown and loaded again once it is closed.
        Assert.False(SceneManager.GetSceneByName("UIGlobal").isLoaded);
        var ranking = Singleton<RankingDataManager>.Instance.bEDataRevieveRanking;
        // The ranking lists three players with this player second, at index 2. The achievement
        // text of ranks 1 and 2 holds their numbers between markup tags.
        Assert.Equal(new[] { "Lan", "Minh", "Hoa" }, ranking.userInfos.Select(u => u.displayName));
        Assert.Equal(2, ranking.currentUserInFo.index);
        Assert.Equal("Tốc độ gõ", play.Show("PopupShowData.txtTitle"));
        Assert.Contains(">55<", play.Show("RankingItemScene[1].txtAchievement"));
        Assert.Contains(">42<", play.Show("RankingItemScene[2].txtAchievement"));
        // Each row's avatar names its player.
        Assert.True(play.Until(() => play.Show("RankingItemScene[1].txtName") == "Lan" && play.Show("RankingItemScene[3].txtName") == "Hoa"
            && play.Show("RankingInScenePopup.itemPlayer.txtName") == "Minh"));
        // This player's own row under the list shows rank 2.
        Assert.Equal("2", play.Show("RankingInScenePopup.itemPlayer.txtRankIndex"));

        play.Do("click PopupShowData.btnClose");
        Assert.True(play.Until(() => SceneManager.GetSceneByName("UIGlobal").isLoaded));
    }
}
