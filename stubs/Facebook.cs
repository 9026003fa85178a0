// Stand-in for the Facebook SDK's login: signs in as the user id in FB_USER_ID, or is cancelled
// (no access token) when it is unset.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken { public string UserId; }

    public class LoginResult { public AccessToken AccessToken; }

    public static class FB
    {
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<LoginResult> callback)
        {
            var userId = Environment.GetEnvironmentVariable("FB_USER_ID");
            callback(new LoginResult { AccessToken = userId == null ? null : new AccessToken { UserId = userId } });
        }
    }
}
