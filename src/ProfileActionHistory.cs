/*
 * Shows a profile's activity as a count heading plus one ActionPost instance per entry in
 * ProfileManager.ListActionHistory, or a placeholder message when that list is empty. ShowActivity
 * removes the old rows, rebuilds them from the current history, then switches between the content
 * and the placeholder according to the count. The placeholder names the viewer with a fixed word
 * when the profile is their own, otherwise with the other user's displayName.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using EduGame.APIDataType;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ProfileActionHistory : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI txtTotalPost;
    [SerializeField] TextMeshProUGUI txtTotalLike;
    [SerializeField] TextMeshProUGUI txtTotalComment;
    [SerializeField] TextMeshProUGUI txtTotalShare;
    [SerializeField] private Text txtNotiNoneAchieve;
    private static string NONE_ACHIEVE = "{0} chưa có hoạt động nào, thực hiện các hoạt động qua nhiệm vụ hàng ngày";

    private static string TOTAL_POST = "Khoảnh khắc của tôi ({0})";
    private List<ActionPost> _listPost = new List<ActionPost>();


    [Header("GameObject")]
    [SerializeField] private GameObject objNoneAchieve;
    [SerializeField] private GameObject objCharacterInfo;
    [SerializeField] private GameObject objTitle;

    [Header("Script")]
    [SerializeField] private ActionPost actionPost;
    [SerializeField] private Transform content;
    public List<Sprite> listPostIcon;
    
    /// <summary>
    /// Init runs even when the history is empty, so the heading shows a count of 0 before the
    /// content is hidden.
    /// </summary>
    public void ShowActivity() {
        ClearActionPostItem();
        Init();
        if (ProfileManager.Instance.ListActionHistory.Count == 0) {
            HideContent();
            return;
        }
        else {
            ShowContent();
        }
    }

    /// <summary>
    /// Waits one frame at a time while the history is empty, clearing rows and showing the
    /// placeholder on each pass, then builds the rows once entries exist; it never calls
    /// ShowContent itself.
    /// </summary>
    private IEnumerator IE_SetupData() {
        while (ProfileManager.Instance.ListActionHistory.Count == 0) {
            ClearActionPostItem();
            yield return null;
            HideContent();
        }
        Init();
    }

    private void Init() {
        SetTotalPost();
        SetPostData();
    }

    private void SetTotalPost() {
        var countPost = ProfileManager.Instance.ListActionHistory.Count();
        txtTotalPost.text = string.Format(TOTAL_POST, countPost);
    }
    
    private void SetPostData() {
        // _listPost is reset together with the spawned objects, so it holds only the rows from
        // this build.
        _listPost.Clear();
        ClearActionPostItem();
        foreach (var data in ProfileManager.Instance.ListActionHistory) {
            var obj = Instantiate(actionPost, content);
            obj.Init(data, listPostIcon);
            _listPost.Add(obj);
        }
    }

    private void SetTextNoneAchieve() {
        if (ProfileManager.Instance.IsMyProfile) {
            txtNotiNoneAchieve.text = string.Format(NONE_ACHIEVE, "Bạn");
        }
        else {
            txtNotiNoneAchieve.text = string.Format(NONE_ACHIEVE, ProfileManager.Instance.OtherInfo.displayName);
        }
    }
    
    private void ClearActionPostItem() {
        var items = content.GetComponentsInChildren<ActionPost>();
        if (items != null) {
            foreach (var item in items) {
                // Unity's Destroy takes effect at the end of the current frame, so the old rows
                // briefly coexist with the newly instantiated ones.
                Destroy(item.gameObject);
            }
        }
    }

    public void ShowContent() {
        content.gameObject.SetActive(true);
        objTitle.gameObject.SetActive(true);
        objNoneAchieve.SetActive(false);
    }

    /// <summary>
    /// The placeholder text is recomputed on every hide, so it follows IsMyProfile at that moment.
    /// </summary>
    public void HideContent() {
        objNoneAchieve.SetActive(true);
        content.gameObject.SetActive(false);
        objTitle.gameObject.SetActive(false);
        SetTextNoneAchieve();
    }
}
