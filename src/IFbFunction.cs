/// <summary>
/// Facebook operations an implementation must provide: setup, login and its state, invites, link
/// sharing, page opening and like checks.
/// </summary>
public interface IFbFunction
{
    void Login();
    void InviteFriend(string applinkURL, string photoURl);
    void ShareLink(string applinkURL, string photoURl);
    void OpenPage(string fanpageURL);
    void Init();
    bool IsLoggined();
    void CheckUserLikePage(string pageid);
    void CheckUserLikeGroup(string pageid);
}
