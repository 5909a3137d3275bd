// Stand-in for the sign-in plug-in's GoogleAuth (Assets.SimpleGoogleSignIn). The sign-in service is not
// rebuilt here: Auth answers for the account that SignedInEmail names (set it, or the GOOGLE_SIGNIN_EMAIL environment
// variable), and answers failure when none is set. Its callback takes LoginGoogle's UserInfo, so src/Game.csproj compiles it into the game.
using System;
using System.Threading;

namespace Assets.SimpleGoogleSignIn
{
    public static class GoogleAuth
    {
        public static string SignedInEmail { get; set; } = Environment.GetEnvironmentVariable("GOOGLE_SIGNIN_EMAIL");

        // Answers later on the calling thread's context, as the plug-in does once the browser sign-in returns.
        public static void Auth(string clientId, string clientSecret, Action<bool, string, UserInfo> callback)
        {
            var email = SignedInEmail;
            Action answer;
            if (string.IsNullOrEmpty(email))
                answer = () => callback(false, "Google sign-in failed: no Google account is signed in.", null);
            else
            {
                var name = email.Split('@')[0];
                var user = new UserInfo { sub = email, email = email, email_verified = true, name = name, given_name = name };
                answer = () => callback(true, null, user);
            }
            var context = SynchronizationContext.Current;
            if (context != null) context.Post(_ => answer(), null);
            else answer();
        }
    }
}
