/*
 * Lists the internal login states: none, or a new login, a link or a login through Facebook or
 * Google.
 */
namespace Services
{
    enum LoginState
    {
        None,
        NewFacebookLogin,
        NewGoogleLogin,
        FacebookLinking,
        GoogleLinking,
        GoogleLogin,
        FacebookLogin
    }
}
