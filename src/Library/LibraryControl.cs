/*
 * Controls the library screen: it holds the current category, page and max page, turns prev, next,
 * search and my-book actions into API.GetAndUpdateListBook requests, and renders book lists
 * through InitDataBook by reusing a pool of Book objects. BookCategorySpawner creates category
 * objects and AddBookCategory records them so ResetBookCategory can remove them. Popups are
 * brought to the front by raising their Canvas sortingOrder from a shared counter. Categories are
 * requested once in Awake, while each enable clears the search, clicks the all-categories button
 * and hides the three popups.
 */
using EduGame.APIDataType;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Library
{
    public class LibraryControl : MonoBehaviour
    {
        public static LibraryControl Instance;
        public delegate void Handle(UnityWebRequest webDataResult);

        #region Value
        [SerializeField] private InputField searchContents;
        [SerializeField] private Book bookExample;
        [SerializeField] private Transform bookList;
        [SerializeField] private BookCategory categoryExample;
        [SerializeField] private Transform categoryList;
        [SerializeField] private GameObject confirmOutDialog;
        [SerializeField] private Button AllCateBnt;
        [SerializeField] private TMP_Text goldInLibrary;
        [SerializeField] private InputField pageText;
        /// <summary>
        /// Shared counter for ShowPopup; it only grows, so each popup shown gets a higher
        /// sortingOrder than any shown before it.
        /// </summary>
        private int lastIndexCanvas = 0;
        [SerializeField] private GameObject emptyBook;
        [SerializeField] private BuyBookConfirm _buyBookConfirm;
        [SerializeField] private CanNotBuyBook _canNotBuyBookPopup;
        [SerializeField] private ReadBookUI _reacBookUI;
        private int lastOrderPopup = 0;

        [SerializeField] private int bookNumberInPage = 1;
        /// <summary>
        /// Returns the input field's current text on every read.
        /// </summary>
        public string searchText => searchContents.text;
        public int BookNumberInPage => bookNumberInPage;
        /// <summary>
        /// Both ids start empty; preCategoryId is the category BackFromMyBook returns to.
        /// </summary>
        private string curCategoryId = string.Empty;
        private string preCategoryId = string.Empty;
        public string CurrentCategoryId { get => curCategoryId; set => curCategoryId = value; }
        /// <summary>
        /// Pages are 1-based; the public setters let other code change curPage and maxPage, and
        /// SetPageText reads both.
        /// </summary>
        private int curPage = 1;
        public int CurrentPage { get => curPage; set => curPage = value; }
        private int maxPage = 1;
        public int MaxPage { get => maxPage; set => maxPage = value; }
        
        /// <summary>
        /// Spawned categories and pooled Book objects, destroyed by the two Reset methods.
        /// </summary>
        private List<BookCategory> _lstBookCategory = new List<BookCategory>();
        private List<Book> _lstBook = new List<Book>();

        #region Button
        [Header ("Button")]
        [SerializeField] private Button btnPrev;
        [SerializeField] private Button btnNext;
        #endregion
        #endregion // Value

        #region Init
        private void Awake()
        {
            Instance = this;
            // Runs once per component life, so categories are not re-requested on each enable.
            API.GetCategories();
        }
        private void OnEnable()
        {
            Singleton<LoadingManager>.Instance.Hide();
            // Clears the search and simulates an all-categories click, so each visit starts
            // unfiltered; the popups are then hidden so none carries over from an earlier visit.
            BookListInit();
            if(UIGlobal.Instance != null)
            {
                UIGlobal.Instance.ShowOnlyCurrency();
            }
            _buyBookConfirm.gameObject.SetActive(false);
            _canNotBuyBookPopup.gameObject.SetActive(false);
            _reacBookUI.gameObject.SetActive(false);
        }
        private void OnDisable()
        {
            if(UIGlobal.Instance != null)
            {
                UIGlobal.Instance.ShowOnlyNonCurrency();
            }
        }
        public void UpdateGoldLibrary(int gold)
        {
            goldInLibrary.text = gold.ToString();
        }
        private void BookListInit()
        {
            searchContents.text = string.Empty;
            AllCateBnt.onClick.Invoke();
        }

        #region Reset
        /// <summary>
        /// Destroy receives each category's GameObject, so the whole category object is
        /// removed.
        /// </summary>
        public void ResetBookCategory()
        {
            foreach(var category in _lstBookCategory)
            {
                if(category != null)
                {
                    category?.RemoveButtonList();
                    Destroy(category.gameObject);
                }
            }
            _lstBookCategory.Clear();
        }
        public void ResetCategory()
        {
            // Destroys every pooled Book and empties the pool, so the next InitDataBook
            // instantiates fresh ones.
            for(int i = 0; i < _lstBook.Count; ++i)
            {
                Destroy(_lstBook[i].gameObject);
            }
            _lstBook.Clear();
        }
        #endregion // Reset

        public void AddBookCategory(BookCategory bookCategory)
        {
            _lstBookCategory.Add(bookCategory);
        }
        public void SetPageText()
        {
            // Example: page 3 of 5 shows "3/5" with both buttons; 1 of 1 hides both, 1 of 5 shows
            // only next, 5 of 5 shows only previous.
            pageText.text = curPage + "/" + maxPage;
            if (curPage == 1 && maxPage == 1)
            {
                HidePrevBtn();
                HideNextBtn();
                return;
            }
            if (curPage == 1 && maxPage != 1)
            {
                HidePrevBtn();
                ShowNextBtn();
                return;
            }
            if (curPage == maxPage)
            {
                ShowPrevBtn();
                HideNextBtn();
                return;
            }
            else
            {
                ShowPrevBtn();
                ShowNextBtn();
            }
        }
        public void SetGoldUI(string newGold)
        {
            goldInLibrary.text = newGold;
        }
        public void SetEmptyBook(bool isOn)
        {
            emptyBook.SetActive(isOn);
        }
        public BookCategory BookCategorySpawner()
        {
            return Instantiate(categoryExample, categoryList);
        }
        
        public void CloseLibrary()
        {
            confirmOutDialog.SetActive(false);
            gameObject.SetActive(false);
        }
        public void ShowConfirmOutDialog()
        {
            confirmOutDialog.SetActive(true);
        }

        public void PrevClick()
        {
            // The bound check comes before curPage changes, so these buttons never move outside
            // 1..maxPage; the new page is stored before the request is made.
            if (curPage == 1) return;
            curPage -= 1;
            API.GetAndUpdateListBook(curCategoryId, curPage);
        }
        public void NextClick()
        {
            if (curPage == maxPage) return;
            curPage += 1;
            API.GetAndUpdateListBook(curCategoryId, curPage);
        }
        public void SearchClick()
        {
            // Searching always asks for page 1 of the current category.
            API.GetAndUpdateListBook(curCategoryId, 1);
        }
        public void CancelSearchClick()
        {
            searchContents.text = string.Empty;
            API.GetAndUpdateListBook(curCategoryId, 1);
        } 
        public void MyBookClick()
        {
            // preCategoryId is overwritten only when the current category is not my_book, so
            // repeated clicks inside the my-book view keep the category to return to; from
            // science, two clicks still leave preCategoryId as science.
            if (curCategoryId != "my_book")
            {
                preCategoryId = curCategoryId;
            }
            API.GetAndUpdateListBook("my_book", 1);
        }

        public void BackFromMyBook()
        {
            // Returns with the current page number, not page 1.
            API.GetAndUpdateListBook(preCategoryId, curPage);
        }
        #endregion // Init

/// Popup
        #region Popup/PopupBuyBook
        public BuyBookConfirm ConfirmBuyBook => _buyBookConfirm;
        public CanNotBuyBook CanNotBuyBookPopup => _canNotBuyBookPopup;
        public ReadBookUI ReadBookUIPopup => _reacBookUI;
        public void ShowPopupConfirm()
        {
            ShowPopup(_buyBookConfirm.transform);
        }
        public void ShowPopupCanNotBuyBook()
        {
            ShowPopup(_canNotBuyBookPopup.transform);    
        }
        public void ShowPopupReadBook()
        {
            ShowPopup(_reacBookUI.transform);    
        }
        private void ShowPopup(Transform popup)
        {
            // Activates first, then takes the next counter value; showing confirm then can-not-buy
            // gives orders 1 and 2, so the later one draws on top. Each popup needs a Canvas
            // component, or GetComponent returns null and the assignment throws.
            popup.gameObject.SetActive(true);
            lastIndexCanvas++;
            popup.GetComponent<Canvas>().sortingOrder = lastIndexCanvas;
        }
        #endregion // PopupBuyBook

/// Control Button
        #region Button
        private void HidePrevBtn()
        {
            btnPrev.gameObject.SetActive(false);
        }
        private void HideNextBtn()
        {
            btnNext.gameObject.SetActive(false);
        }
        private void ShowPrevBtn()
        {
            btnPrev.gameObject.SetActive(true);
        }
        private void ShowNextBtn()
        {
            btnNext.gameObject.SetActive(true);
        }
        #endregion // Button

/// Call from other script
        #region Book
        public void InitDataBook(List<BookData> lstBook)
        {
            // Pool sizing: an empty pool gets one Book per entry, a longer list adds only the
            // difference, and surplus pooled books are hidden rather than destroyed.
            if(_lstBook.Count == 0)
            {
                for(int i = 0; i < lstBook.Count; ++i)
                {
                    Book book = Instantiate(bookExample, bookList);
                    _lstBook.Add(book);
                }
            }
            if(lstBook.Count > _lstBook.Count)
            {
                // Example: a pool of 8 and a list of 10 creates 2 more.
                int missingCount = lstBook.Count - _lstBook.Count;
                for(int i = 0; i < missingCount; ++i)
                {
                    Book book = Instantiate(bookExample, bookList);
                    _lstBook.Add(book);
                }
            }
            if(lstBook.Count < _lstBook.Count)
            {
                // Example: a pool of 8 and a list of 5 hides indices 5 to 7.
                for(int i = lstBook.Count; i < _lstBook.Count; ++i)
                {
                    _lstBook[i].gameObject.SetActive(false);
                }
            }
            // Every used slot is reactivated before SetBook, since an earlier shorter list may
            // have hidden it.
            for(int i = 0; i < lstBook.Count; ++i)
            {
                _lstBook[i].gameObject.SetActive(true);
                _lstBook[i].SetBook(lstBook[i]);
            }
        }
        #endregion
    }
}
