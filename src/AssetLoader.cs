using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Brings a game's scene in beside the main one and hands its game object to whoever listens.
/// The game scenes are part of the build, so the bundle is never downloaded.
/// </summary>
public class AssetLoader : MonoBehaviour
{
    public static AssetLoader Instance { get { if (assetLoader == null) { assetLoader = FindObjectOfType<AssetLoader>(); } return assetLoader; } }

    static AssetLoader assetLoader;

    public Action<GameObject> onDownloadSuccess;

    /// <summary>
    /// The game object handed on is the scene's root object named after the scene.
    /// </summary>
    public IEnumerator DownloadAsset(string assetBundleName, string sceneName, bool forceDownload)
    {
        yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

        GameObject game = null;
        foreach (GameObject obj in SceneManager.GetSceneByName(sceneName).GetRootGameObjects())
        {
            if (obj.name == sceneName)
                game = obj;
        }

        if (onDownloadSuccess != null)
            onDownloadSuccess(game);
    }
}
