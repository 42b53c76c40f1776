/*
 * Sends Facebook app-request invites. Awake stores the instance and initializes the SDK only if it
 * is not yet initialized. FacebookInvite posts inviteMessage with no preset recipients, and
 * OnInviteResult logs whether the request was cancelled, failed or sent.
 */
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Facebook invites.
/// </summary>
public class FbLoginShare : MonoBehaviour
{
    public static FbLoginShare Instance;

    public string inviteMessage = "Come and play with me!";

    private void Awake()
    {
        Instance = this;
        if (!FB.IsInitialized)
        {
            FB.Init(null);
        }
    }

    public void FacebookInvite()
    {
        FB.AppRequest(inviteMessage, null, "Invite friends", OnInviteResult);
    }

    void OnInviteResult(IAppRequestResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            // A cancelled request carries a null Error, so the log then reads "cancelled".
            Debug.Log("Invite not sent: " + (result.Error ?? "cancelled"));
        }
        else
        {
            Debug.Log("Invite sent");
        }
    }
}
