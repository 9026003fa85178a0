/*
 * Facebook login: the component registers itself as Instance on Awake, and Login asks for
 * public_profile. The callback runs only when an access token comes back; a cancelled login calls
 * nothing.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookHandler : MonoBehaviour
{
    public static FacebookHandler Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Login(Action<AccessToken> onLogin)
    {
        FB.LogInWithReadPermissions(new List<string> { "public_profile" }, result =>
        {
            if (result.AccessToken != null)
            {
                onLogin(result.AccessToken);
            }
        });
    }
}
