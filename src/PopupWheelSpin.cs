/*
 * Controls the lucky-wheel hint popup. Start wires the close button and fills in the tutorial
 * text. Closing hides the popup through UIDailyBenefit and passes the toggle's current state to
 * UIDailyBenefit.SetCheck.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupWheelSpin : MonoBehaviour
{
    [SerializeField] Button btnHide;
    [SerializeField] Toggle notice;
    [SerializeField] Text tutorial;
    bool _isSelected;
    public static PopupWheelSpin Instance;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        btnHide.onClick.AddListener(OnClickHidePopup);
        SetTutorial();
    }

    void Update()
    {
        
    }
    private void OnClickHidePopup()
    {
        UIDailyBenefit.Instance.popupWheelSpin.SetActive(false);
        OnToggleChange();
    }
    public void OnToggleChange()
    {
        UIDailyBenefit.Instance.SetCheck(notice.isOn);
    }
    public void SetTutorial()
    {
        tutorial.text = "Chào bé, bé hãy thực hiện <b>quay</b> để nhận thêm vật phẩm.";
    }
}
