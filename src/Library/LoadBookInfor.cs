/*
 * Copies a book's cover texture, title and author text into the intro panel; the loading
 * placeholder is hidden first and shown again only when no RawImage is passed, in which case the
 * previous cover texture stays.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Library
{
    public class LoadBookInfor : MonoBehaviour
    {
        [SerializeField] private RawImage introCoverImage;
        [SerializeField] private GameObject introLoadImage;
        [SerializeField] private TMP_Text introBookName;
        [SerializeField] private TMP_Text introAuthorName;
        public void LoadBook(RawImage rawImage, TMP_Text bookName, TMP_Text authorName)
        {
            introLoadImage.SetActive(false);
            if(rawImage != null)
            {
                introCoverImage.texture = rawImage.texture;
            }
            else
            {
                introLoadImage.SetActive(true);
            }
            introBookName.text = bookName.text;
            introAuthorName.text = authorName.text;
        }
    }
}
