/*
 * Handles the registration form: it checks user name, password and confirmation locally, sends a
 * serialized RegisterRequest through the API and reports the result. Field errors go through
 * NoticeRegisterResult, editing a field clears that field's error, and spaces are stripped from
 * password fields as they are typed. Tab and Shift+Tab cycle focus through the ipfs list, and
 * after a successful registration the login tab opens with the new credentials.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using EduGame.APIDataType;

public class RegisterPanel : MonoBehaviour
{
    [SerializeField] private InputField inputFieldUserName;
    [SerializeField] private InputField inputFieldPass;
    [SerializeField] private InputField inputFieldConfirmPass;

    [SerializeField] private Toggle tgShowPass;
    [SerializeField] private Toggle tgShowConfirmPass;

    [SerializeField] private Button btnQuickPlay;
    [SerializeField] private Button btnRegister;

    [SerializeField] private Button btnShowHomePage;
    [SerializeField] private Button btnShowTermsOfService;
    [SerializeField] private Button btnShowUserTerms;

    [SerializeField] private NoticeRegisterResult notice;

    /// <summary>
    /// Defaults that the inspector may override; lengths are compared with &lt;, so a value exactly
    /// at the minimum passes.
    /// </summary>
    [SerializeField] private int minUserNameLength = 8;
    [SerializeField] private int minPasswordLength = 8;

    [SerializeField] private List<InputField> ipfs;
    [SerializeField] private GameObject terms;
    [SerializeField] private GameObject validate;

    /// <summary>
    /// Last known focus index, used as the starting point when no field reports focus.
    /// </summary>
    private int _indexCurrentIpf;

    void Start()
    {
        tgShowPass.onValueChanged.AddListener(OnClickTgShowPass);
        tgShowConfirmPass.onValueChanged.AddListener(OnClickTgShowConfirmPass);
        btnQuickPlay.onClick.AddListener(OnClickQuickPlay);
        btnRegister.onClick.AddListener(OnClickRegister);
        // Typing in a field clears only that field's error mark.
        inputFieldUserName.onValueChanged.AddListener((string s) => notice.ResetToNormal(RegisterType.USER_NAME));
        inputFieldPass.onValueChanged.AddListener(OnChangePassword);
        inputFieldConfirmPass.onValueChanged.AddListener(OnChangeConfirmPassword);
        btnShowHomePage.onClick.AddListener(ShowHomePage);
        btnShowTermsOfService.onClick.AddListener(ShowPolicyPage);
        btnShowUserTerms.onClick.AddListener(ShowPolicyPage);
    }
    public void OnEnable()
    {
        inputFieldUserName.Select();
        // The form is cleared each time the panel is shown.
        ClearData();
        terms.SetActive(true);
        Canvas.ForceUpdateCanvases();
    }

    public void OnDisable()
    {
        terms.SetActive(false);
    }

    void ShowHomePage()
    {
        Application.OpenURL("https://home.portal.example/");
    }

    void ShowPolicyPage()
    {
        Application.OpenURL("https://policy.portal.example/policy.html");
    }
    
    void OnClickQuickPlay()
    {
        Login.Instance.OnClickQuickLogin();
        ClearData();
    }

    void OnChangePassword(string s)
    {
        // Replace removes all spaces in one pass, so "a b c" becomes "abc" and is written back to
        // the field.
        while (s.Contains(" "))
        {
            s = s.Replace(" ", string.Empty);
        }
        inputFieldPass.text = s;
        notice.ResetToNormal(RegisterType.PASSWORD);
    }

    void OnChangeConfirmPassword(string s)
    {
        while (s.Contains(" "))
        {
            s = s.Replace(" ", string.Empty);  
        }
        inputFieldConfirmPass.text = s;
        notice.ResetToNormal(RegisterType.CONFIRM_PASSWORD);
    }

    void OnClickRegister()
    {
        string text;

        // Checks run in order and stop at the first failure, so only one message and one field
        // mark are shown at a time.
        if (string.IsNullOrEmpty(inputFieldUserName.text))
        {
            text = Singleton<Config>.Instance.GetLocalizeText("username_can_not_be_null");
            notice.Show(text, isError: true, RegisterType.USER_NAME);
            return;
        }

        if (inputFieldUserName.text.Length < minUserNameLength)
        {
            text = Singleton<Config>.Instance.GetLocalizeText("invalid_length_username");
            notice.Show(text, isError: true, RegisterType.USER_NAME);
            return;
        }

        // Check password neu ngắn hơn giới hạn thì báo lỗi
        if (string.IsNullOrEmpty(inputFieldPass.text) || inputFieldPass.text.Length < minPasswordLength)
        {
            text = Singleton<Config>.Instance.GetLocalizeText("invalid_length_password");
            notice.Show(text, isError: true, RegisterType.PASSWORD);
            return;
        }

        // Check password nếu không chứa ký tự đặc biệt thì báo lỗi
        if (Regex.IsMatch(inputFieldPass.text, @"[^a-zA-Z0-9]") == false)
        {
            text = Singleton<Config>.Instance.GetLocalizeText("password_not_contain_special_character");
            notice.Show(text, isError: true, RegisterType.PASSWORD);
            return;
        }

        // Check password nếu không chứa ký tự chữ hoặc số thì báo lỗi
        if (Regex.IsMatch(inputFieldPass.text, @"[a-zA-Z0-9]") == false)
        {
            text = Singleton<Config>.Instance.GetLocalizeText("password_not_contain_letter_or_number");
            notice.Show(text, isError: true, RegisterType.PASSWORD);
            return;
        }
        // Check mật khẩu nếu khác thì báo lỗi
        if (inputFieldPass.text != inputFieldConfirmPass.text)
        {

            text = Singleton<Config>.Instance.GetLocalizeText("confirm_password_not_match");
            notice.Show(text, isError: true, RegisterType.CONFIRM_PASSWORD);
            return;
        }

        var dataRequest = JsonConvert.SerializeObject(new RegisterRequest
        {
            userName = inputFieldUserName.text,
            password = inputFieldPass.text
        });

        // Shows the loading overlay with a 15-second timeout that shows the request_time_out
        // notice.
        Singleton<LoadingManager>.Instance.Show(true, () => Singleton<Notice>.Instance.Show("request_time_out"), null, 15f);
        API.Register(dataRequest, () =>
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Bạn đã đăng ký tài khoản thành công", string.Empty, "Đóng", null, () =>
            {
                // Reads the fields when the success notice is closed, so the login tab receives
                // the credentials that were just registered.
                Login.Instance.OpenLoginTabAfterRegister(inputFieldUserName.text, inputFieldPass.text);
            });
        },
        (localizeKey) =>
        {
            string error = Singleton<Config>.Instance.GetLocalizeText(localizeKey);

            RegisterType type = RegisterType.NONE;
            // Both checks run and "username" is tested second, so it wins if a key contains both
            // words; any other key leaves NONE, which shows only the banner.
            if (localizeKey.Contains("password"))
            {
                type = RegisterType.PASSWORD;
            }
            if (localizeKey.Contains("username"))
            {
                type = RegisterType.USER_NAME;
            }
            notice.Show(error, isError: true, type);
        }) ;
    }

    void OnClickTgShowPass(bool isOn)
    {
        // A toggle that is on masks the field; ClearData turns both toggles on, so the fields
        // start masked.
        inputFieldPass.contentType = isOn ? InputField.ContentType.Password : InputField.ContentType.Standard;
        inputFieldPass.ForceLabelUpdate();
    }

    void OnClickTgShowConfirmPass(bool isOn)
    {
        inputFieldConfirmPass.contentType = isOn ? InputField.ContentType.Password : InputField.ContentType.Standard;
        inputFieldConfirmPass.ForceLabelUpdate();
    }

    private bool ValidateEmail(string email)
    {
        if (string.IsNullOrEmpty(email))
            return false;

        try
        {
            var mailAddress = new System.Net.Mail.MailAddress(email);
            return true;
        }
        catch (System.FormatException)
        {
            return false;
        }
    }

    public void ClearData()
    {        
        notice.ResetAll();
        validate.SetActive(false);
        inputFieldUserName.text = string.Empty;
        inputFieldPass.text = string.Empty;
        inputFieldConfirmPass.text = string.Empty;
        tgShowPass.isOn = true;
        tgShowConfirmPass.isOn = true;
    }

    public void FocusIpfUserName()
    {
        inputFieldUserName.Select();
        inputFieldUserName.ActivateInputField();
    }

    void Update()
    {
        // Only LeftShift counts as Shift, so Tab with RightShift moves forward.
        if (Input.GetKey(KeyCode.LeftShift) == false && Input.GetKeyDown(KeyCode.Tab))
        {
            for(int i = 0; i < ipfs.Count; i++)
            {
                if(ipfs[i].isFocused)
                {
                    _indexCurrentIpf = i;
                    break;
                }
            }

            // Wraps around: with 3 fields, Tab from index 2 goes to 0.
            _indexCurrentIpf = (_indexCurrentIpf + 1) % ipfs.Count;
            ipfs[_indexCurrentIpf].Select();
            ipfs[_indexCurrentIpf].ActivateInputField();
        }

        if (Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.Tab))
        {
            for (int i = 0; i < ipfs.Count; i++)
            {
                if (ipfs[i].isFocused)
                {
                    _indexCurrentIpf = i;
                    break;
                }
            }

            // Adding Count keeps the value non-negative: Shift+Tab from index 0 with 3 fields
            // gives (0-1+3)%3 = 2.
            _indexCurrentIpf = (_indexCurrentIpf - 1 + ipfs.Count) % ipfs.Count;
            ipfs[_indexCurrentIpf].Select();
            ipfs[_indexCurrentIpf].ActivateInputField();
        }
    }
}
