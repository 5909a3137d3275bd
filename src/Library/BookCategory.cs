/*
 * Category tab in the library. GetCategoryData shows the category name and stores its id, and a
 * click asks the API for page 1 of that category's books. AddButtonList and RemoveButtonList
 * register or unregister this object's ButtonStatus with a shared ButtonStatusControl.
 */
namespace Library
{
    using EduGame.APIDataType;
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class BookCategory: MonoBehaviour
    {
        [SerializeField]
        private ButtonStatusControl buttonStatusControl;
        [SerializeField]
        private TMP_Text categoryName;

        /// <summary>
        /// Stays empty until GetCategoryData runs, so a click before then sends an empty id.
        /// </summary>
        private string catagoryId = string.Empty;
        [HideInInspector]
        private Button btn;

        private void Awake()
        {
            btn = GetComponent<Button>();
            btn?.onClick.AddListener(OpenBookCategory);
        }
        
        public void OpenBookCategory()
        {
            // The page number is fixed at 1 for every click.
            API.GetAndUpdateListBook(catagoryId, 1);
        }

        public void GetCategoryData(BookCategoryData data)
        {
            categoryName.text = data.name;
            catagoryId = data.id;
        }

        public void AddButtonList()
        {
            buttonStatusControl.btns.Add(GetComponent<ButtonStatus>());
        }

        public void RemoveButtonList()
        {
            buttonStatusControl.btns.Remove(GetComponent<ButtonStatus>());
        }

    }
}
