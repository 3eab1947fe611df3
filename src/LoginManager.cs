/*
 * Logs the device in to PlayFab. On success playFabID and isConnectedPlayfab are set, so the
 * server-time, leaderboard and tournament code of GameManager runs; on failure both stay unset
 * and GameManager.notConnectedUiAdjustments marks those features unavailable.
 */
using System;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class LoginManager : MonoBehaviour
{
    public static LoginManager Instance;

    public bool isConnectedPlayfab;
    public string playFabID;
    public string deviceId = Environment.UserName + "@" + Environment.MachineName;

    void Awake()
    {
        Instance = this;
    }

    public void loginToPlayFab()
    {
        var request = new LoginWithCustomIDRequest { CustomId = deviceId, CreateAccount = true };
        PlayFabClientAPI.LoginWithCustomID(request, result =>
        {
            playFabID = result.PlayFabId;
            isConnectedPlayfab = true;
            Debug.Log("logged in to playfab: " + playFabID);
        }, error =>
        {
            isConnectedPlayfab = false;
            Debug.Log("playfab login failed: " + error.ErrorMessage);
            GameManager.Instance.notConnectedUiAdjustments();
        });
    }
}
