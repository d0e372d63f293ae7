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
    /// The game object handed on is the first child of the root that holds a Canvas, as
    /// UIManager.OnDownloadSuccess reads Game90; it is named after the scene. It is read from the
    /// copy just loaded, the last scene: a teardown that left an older copy loaded does not matter.
    /// </summary>
    public IEnumerator DownloadAsset(string assetBundleName, string sceneName, bool forceDownload)
    {
        yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);

        GameObject game = null;
        foreach (GameObject obj in SceneManager.GetSceneAt(SceneManager.sceneCount - 1).GetRootGameObjects())
        {
            if (obj.GetComponent<Canvas>() != null && obj.transform.childCount > 0)
                game = obj.transform.GetChild(0).gameObject;
        }

        if (onDownloadSuccess != null)
            onDownloadSuccess(game);
    }
}
