/*
 * Runs Google sign-in from a UI button and, on success, sends a serialized User to the login API,
 * then enters the game and restarts the connection check. Awake keeps the first instance in the
 * static Instance. Start wires the button and subscribes to Unity's log events. GoogleAuth.Auth
 * reports back through AuthCallback.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using LogType = UnityEngine.LogType;

namespace Assets.SimpleGoogleSignIn
{
    public class LoginGoogle : MonoBehaviour
    {
        public static LoginGoogle Instance;
        [SerializeField]
        public Button btnGoogle;
        public string Log;
        public string Token;
        
        private void Awake()
        {
            // Only the first component to awake becomes Instance; later ones stay alive but are
            // not reachable through it.
            if (!Instance)
            {
                Instance = this;
            }
        }

        public void Start()
        {
            btnGoogle.onClick.AddListener(SignIn);
            Application.logMessageReceived += LogMessageReceived;
        }
        
        private void LogMessageReceived(string condition, string stacktrace, LogType type)
        {
            // Each Unity log message, including this class's own Debug.Log output, is appended as
            // one line; the stack trace and type are dropped.
            Log = Log + condition + "\n";
        }
        
        public void SignIn()
        {
            GoogleAuth.Auth(
                "YOUR_CLIENT_ID.apps.googleusercontent.com",
                "YOUR_CLIENT_SECRET",
                AuthCallback);
        }

        private void AuthCallback(bool success, string error, UserInfo userInfo)
        {
            if (success)
            {
                Debug.Log("Name: " + userInfo.name + " Email: " + userInfo.email + " ID: " + userInfo.sub);
                var json = JsonConvert.SerializeObject(new User(Token, 1));
                // On success, LoginGame runs first; then the checker is reset before its coroutine
                // starts on this component.
                API.LoginAPI(json, () =>
                {
                    Login.Instance.LoginGame();
                    Singleton<ConnectionChecker>.Instance.ResetParams();
                    StartCoroutine(Singleton<ConnectionChecker>.Instance.CheckInternetConnection());
                    Debug.Log("Login Success");
                }, () =>
                {
                    Debug.Log("Fail");
                });
            }
            else
            {
                Debug.Log(error);
            }
        }
        
        public void Navigate(string url)
        {
            Application.OpenURL(url);
        }
    }
    
    public class UserInfo
    {
        public string sub;
        public string name;
        public string given_name;
        public string family_name;
        public string picture;
        public string email;
        public bool email_verified;
        public string locale;
    }
}
