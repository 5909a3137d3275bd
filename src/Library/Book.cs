/*
 * Shows one book in a library list and drives its read and buy actions. SetBook fills the labels,
 * switches the lock and unlock element groups by whether the book has been received, and starts a
 * coroutine that downloads the cover texture. Both read buttons open the reading popup through
 * LibraryControl and hand bookData to ReadBookUI. The buy button opens either a confirm popup
 * wired to Buy, which sends the purchase request by book id, or a not-enough-gold popup.
 * loadVersion and loadedCover carry over between SetBook calls, so only the newest download is
 * shown and the previously downloaded cover texture is destroyed.
 */
namespace Library
{
    using System.Collections;
    using System.Collections.Generic;
    using EduGame.APIDataType;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.Networking;
    using UnityEngine.UI;

    public class Book: MonoBehaviour
    {
        [SerializeField]
        private RawImage coverImage;
        [SerializeField]
        private GameObject loadImage;
        [SerializeField]
        private TMP_Text bookName;
        [SerializeField]
        private TMP_Text authorName;
        [SerializeField]
        private TMP_Text cost;
        [SerializeField]
        private Button ReadBnt;
        [SerializeField]
        private Button ReadBnt2;
        [SerializeField]
        private Button BuyBnt;

        /// <summary>
        /// Objects shown while the book is not received; unLockElements is the opposite group (see
        /// UnlockBook).
        /// </summary>
        [SerializeField]
        private List<GameObject> lockElements = new List<GameObject>();
        [SerializeField]
        private List<GameObject> unLockElements = new List<GameObject>();

        public BookData bookData;

        private int curGold;
        /// <summary>
        /// Bumped each time LoadImage starts; a download whose captured number no longer matches
        /// was superseded by a later SetBook and is dropped.
        /// </summary>
        private int loadVersion;
        /// <summary>
        /// Cover texture this component downloaded and currently shows, kept so it can be destroyed
        /// when a newer cover replaces it.
        /// </summary>
        private Texture2D loadedCover;

        /// <summary>
        /// Listeners are added on enable and removed on disable, so repeated enable cycles do not
        /// stack duplicate handlers; both read buttons run OpenBook.
        /// </summary>
        private void OnEnable()
        {
            ReadBnt2?.onClick.AddListener(OpenBook);
            ReadBnt?.onClick.AddListener(OpenBook);
            BuyBnt?.onClick.AddListener(BuyClick);
        }

        private void OnDisable()
        {
            ReadBnt2?.onClick.RemoveListener(OpenBook);
            ReadBnt?.onClick.RemoveListener(OpenBook);
            BuyBnt?.onClick.RemoveListener(BuyClick);
        }

        private void OpenBook()
        {
            // The popup is shown before ReadBook runs, and the ?. means the popup still opens when
            // no ReadBookUI instance exists.
            LibraryControl.Instance.ShowPopupReadBook();
            ReadBookUI.Instance?.ReadBook(bookData);
        }

        public void BuyClick()
        {
            // Gold is checked before any popup is shown: enough gold opens the confirm dialog,
            // otherwise the refusal dialog. Both copy the cover, title and author into the popup
            // through LoadBookInfor.
            if (CheckEnoughGold())
            {
                BuyBookConfirm c_popup = LibraryControl.Instance.ConfirmBuyBook;
                LibraryControl.Instance.ShowPopupConfirm();
                // Buy is passed to the popup instead of being called here; the purchase request
                // goes out when the popup invokes it.
                c_popup.SetHandle(Buy);
                c_popup.SetContents("Để sở hữu và đọc quyển sách này, cháu cần trả " + bookData.gold + " vàng, cháu đồng ý chứ?");
                c_popup.gameObject.GetComponent<LoadBookInfor>().LoadBook(coverImage, bookName, authorName);

            }
            else
            {
                CanNotBuyBook c_popup = LibraryControl.Instance.CanNotBuyBookPopup;
                LibraryControl.Instance.ShowPopupCanNotBuyBook();
                c_popup.SetContents("Cháu không đủ vàng để mượn sách!");
                c_popup.gameObject.GetComponent<LoadBookInfor>().LoadBook(coverImage, bookName, authorName);
            }
        }

        /// <summary>
        /// The two groups are opposites: true hides lock elements and shows unlock elements, and
        /// false reverses that. An object in both lists ends up matching isUnlock, because the
        /// unlock loop runs last.
        /// </summary>
        void UnlockBook(bool isUnlock)
        {
            foreach (var item in lockElements)
            {
                item.SetActive(!isUnlock);
            }

            foreach (var item in unLockElements)
            {
                item.SetActive(isUnlock);
            }
        }

        /// <summary>
        /// Sends the purchase by book id only; the gold check happens in BuyClick before this is
        /// handed to the popup.
        /// </summary>
        public void Buy()
        {
            API.RequestBuyBook(bookData.id);
        }

        /// <summary>
        /// Returns false when no book is set or no Config instance exists, so an unready state
        /// reads as not enough gold. Example: Gold 50 against a price of 50 passes, because
        /// equality counts as enough.
        /// </summary>
        public bool CheckEnoughGold()
        {
            if (bookData == null)
                return false;
            if (Singleton<Config>.Instance == null)
                return false;

            return Singleton<Config>.Instance.Gold >= bookData.gold;
        }

        /// <summary>
        /// bkData must not be null, since its fields are read directly. Each call starts a new
        /// cover download, and older downloads still running are ignored through loadVersion.
        /// </summary>
        public void SetBook(BookData bkData)
        {
            bookData = bkData;
            bookName.text = bkData.title;
            authorName.text = bkData.author;
            cost.text = bkData.gold.ToString();
            Debug.Log("CoverURL = " + bkData.coverUrl);
            StartCoroutine(LoadImage(bkData.coverUrl));

            // The received flag decides which element group is visible.
            UnlockBook(bkData.received);
        }

        IEnumerator LoadImage(string imageUrl)
        {
            // Captures this download's number. If SetBook runs again before the request returns,
            // loadVersion moves on and this run exits at the check below without touching the
            // spinner or the cover.
            int version = ++loadVersion;
            loadImage.SetActive(true);
            UnityWebRequest webData = UnityWebRequestTexture.GetTexture(imageUrl);
            yield return webData.SendWebRequest();
            if (version != loadVersion) yield break;
            loadImage.SetActive(false);
            Texture2D bookImage2 = null;
            // Only a connection error ends the load here; other results go on to GetContent.
            if (webData.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.Log("connectErorr");
                yield break;
            }
            else
            {
                bookImage2 = DownloadHandlerTexture.GetContent(webData);
                if (bookImage2 != null)
                {
                    // The previously downloaded cover is destroyed before it is replaced; a null
                    // result leaves the old cover on screen.
                    if (loadedCover != null) Destroy(loadedCover);
                    loadedCover = bookImage2;
                    coverImage.texture = bookImage2;
                }
            }
        }
    }
}
