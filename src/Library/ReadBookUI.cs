/*
 * Two-page book reader: ReadBook stores the book's URL, id, page count and last read page, then
 * LoadPage clamps curPage and starts one coroutine per side, downloading urlBook/N.jpg for left
 * page N and right page N+1. loadVersion lets a coroutine whose request finishes after a newer
 * LoadPage discard its result, and downloaded textures are tracked so they can be destroyed when
 * replaced. The reading position is sent through API.SaveReadingPage when the back button is
 * pressed and when the application quits.
 */
using DG.Tweening;
using EduGame.APIDataType;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Library
{
    public class ReadBookUI : MonoBehaviour
    {
        #region Value
        public static ReadBookUI Instance;
        [SerializeField] private TMP_Text bookName;
        [SerializeField] private InputField leftpageInput;
        [SerializeField] private InputField rightPageInput;
        [SerializeField] private GameObject leftLoadImage;
        [SerializeField] private GameObject rightLoadImage;
        [SerializeField] private RawImage leftContents;
        [SerializeField] private RawImage rightContents;

        [SerializeField] private Button preBtn;
        [SerializeField] private Button nextBtn;
        [SerializeField] private Button backBtn;

        private int lastPage = 1;

        private string urlBook;
        private int curPage = 0;

        private string bookID;
        private BookData _bookData;
        /// <summary>
        /// Incremented on every LoadPage; each coroutine compares it with the value captured at its
        /// start.
        /// </summary>
        private int loadVersion;
        /// <summary>
        /// Holds only textures downloaded here, so a texture assigned elsewhere is never destroyed
        /// when replaced.
        /// </summary>
        private readonly HashSet<Texture> loadedTextures = new HashSet<Texture>();
        #endregion // Value

        #region Init
        public void Awake()
        {
            Instance = this;
            if(backBtn != null)
            {
                backBtn.onClick.AddListener(BackClick);
            }
        }
        private void Update()
        {
            // Enter jumps to the number typed in the left page field; text that is not an integer
            // is ignored, and LoadPage clamps the value.
            if (Input.GetKeyDown(KeyCode.Return) && int.TryParse(leftpageInput.text, out int page))
            {
                curPage = page;
                LoadPage();
            }
        }
        private void OnApplicationQuit()
        {
            API.SaveReadingPage(bookID, curPage);
        }
        private void BackClick()
        {
            gameObject.SetActive(false);
            API.SaveReadingPage(bookID, curPage);
            // Book save page
        }
        #endregion // Init

        #region Read Book
        public void ReadBook(BookData bookData)
        {
            ResetBook();
            _bookData = bookData;
            lastPage = bookData.totalPage;
            curPage = bookData.lastReadingPage;
            Debug.Log("curPage = " + curPage);
            urlBook = bookData.url;
            bookName.text = bookData.title;
            bookID = bookData.id;
            Debug.Log("urlBook = " + urlBook);
            LoadPage();
            
        }
        private void ResetBook()
        {
            curPage = 0;
            lastPage = 1;
            urlBook = string.Empty;
        }

        #region ShiftPage
        public void OpenPrePage()
        {
            // Pages move in steps of two because each view shows a left and a right page.
            curPage -= 2;
            LoadPage();
        }
        public void OpenNextPage()
        {
            curPage += 2;
            LoadPage();

        }
        public void OpenFirstPage()
        {
            curPage = 1;
            LoadPage();
        }
        public void OpenLastPage()
        {
            // One less than the total so the final page lands on the right side; with 10 pages the
            // view shows 9 and 10.
            curPage = lastPage - 1;
            LoadPage();
        }
        #endregion // ShiftPage
        public void LoadPage()
        {
            // Clamps into 1..lastPage-1, e.g. with 10 pages a request for 12 becomes 9 and -1
            // becomes 1; the clamped value is written back into the book data.
            if(curPage <= 0) curPage = 1;
            if(curPage > lastPage - 1) curPage = lastPage - 1;
            _bookData.lastReadingPage = curPage;
            loadVersion++;
            string leftPage = urlBook + "/" + curPage + ".jpg";
            StartCoroutine(LoadImage(leftPage, leftContents, leftLoadImage, leftpageInput, curPage));
            string rightPage = urlBook + "/" + (curPage + 1) + ".jpg";
            StartCoroutine(LoadImage(rightPage, rightContents, rightLoadImage, rightPageInput, curPage + 1));
        }
        private IEnumerator LoadImage(string imageUrl, RawImage contents, GameObject loadImage, InputField pageInput, int page)
        {
            int version = loadVersion;
            loadImage.SetActive(true);
            pageInput.text = string.Empty;    
            UnityWebRequest webData = UnityWebRequestTexture.GetTexture(imageUrl);
            yield return webData.SendWebRequest();
            // A newer LoadPage has started, so this result is dropped and its loading indicator is
            // left to the newer coroutine.
            if (version != loadVersion) yield break;
            loadImage.SetActive(false);
            Texture2D newTexture = null;
            // On a connection error the old texture stays and the page field remains empty.
            if(webData.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.Log("connectErorr");
            }
            else
            {
                newTexture =  DownloadHandlerTexture.GetContent(webData);
                if(newTexture != null)
                {
                    // The old texture is destroyed only if this class downloaded it; the new one
                    // then takes its place and is tracked.
                    if(contents.texture != null && loadedTextures.Remove(contents.texture))
                    {
                        Destroy(contents.texture);
                    }
                    loadedTextures.Add(newTexture);
                    contents.texture = newTexture;
                    pageInput.text = page.ToString();
                    checkFirstPage();
                }
            }
        }
        private void checkFirstPage()
        {
            if(preBtn != null && nextBtn != null)
            {
                // Example with 10 pages: page 1 shows only next, page 9 only previous, page 5
                // both.
                if(curPage <= 1)
                {
                    preBtn.gameObject.SetActive(false);
                    nextBtn.gameObject.SetActive(true);
                }
                else if(curPage >= lastPage - 1)
                {
                    preBtn.gameObject.SetActive(true);
                    nextBtn.gameObject.SetActive(false);
                }
                else
                {
                    preBtn.gameObject.SetActive(true);
                    nextBtn.gameObject.SetActive(true);
                }
            }
        }
        #endregion // Read Book
    }
}
