using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Pictures from a URL (profile pictures), and flags and tournament badges from Resources. An empty
/// URL or a failed download gives no callback.
/// </summary>
public class DownloadTexture : MonoBehaviour
{
    public void DownLoadTextrue(string url, Action<Texture> onCompleted)
    {
        DownLoadTextureWithIndex(url, 0, (index, texture) => onCompleted(texture));
    }

    /// <summary>
    /// The index comes back with the texture, so a pooled row can tell whether it is still for it.
    /// </summary>
    public void DownLoadTextureWithIndex(string url, int index, Action<int, Texture> onCompleted)
    {
        if (string.IsNullOrEmpty(url))
            return;

        StartCoroutine(Download(url, index, onCompleted));
    }

    IEnumerator Download(string url, int index, Action<int, Texture> onCompleted)
    {
        WWW www = new WWW(url);

        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = new Texture2D(1, 1);
            texture.LoadImage(www.bytes);
            onCompleted(index, texture);
        }
        else
        {
            Debug.Log("Error: " + www.error + " // " + url);
        }
        www.Dispose();
    }

    /// <summary>
    /// The flag of a country code, e.g. "KR" loads "Flag/kr".
    /// </summary>
    public void DownLoadTextureCountry(string countryCode, Action<Sprite> onCompleted)
    {
        onCompleted(Resources.Load<Sprite>("Flag/" + countryCode.ToLower()));
    }

    /// <summary>
    /// The badge of a tournament code, from "Bold Icon/".
    /// </summary>
    public void DownLoadTournamentChipOrRing(string tmCode, Action<Sprite> onCompleted)
    {
        onCompleted(Resources.Load<Sprite>("Bold Icon/" + tmCode));
    }
}
