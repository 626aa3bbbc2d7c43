/*
 * Fetches a named data file and keeps a local copy in the persistent data path.
 * DownloadFileFromServer fetches it from a URL and overwrites the local copy when the reply has
 * text. LoadFileFromPersistentDatapath reads the local copy, or falls back to the bundled file in
 * the streaming assets path and copies that over. Paths live in fields shared by the coroutines,
 * so a new call before the previous one finishes changes the paths it uses.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class ServerFileDownloadHelper
{
    #region Variables
    private string fileURL;
    private string persistentDataPath;
    private string streamingAssetsPath;
    #endregion

    #region Events
    /// <summary>
    /// Raised after every download attempt with its WWW, whether or not anything was saved.
    /// </summary>
    public event Action<WWW> OnDowloadComplete;
    /// <summary>
    /// The bool is true when text came from the persistent copy, which SaveFileOnPersistentDataPath
    /// writes encrypted, and false for the plain streaming-assets text.
    /// </summary>
    public event Action<WWW, bool> OnLoadComplete;
    #endregion

    #region Methods
    public void DownloadFileFromServer(string downloadURL, string fileName)
    {
        fileURL = downloadURL + "/" + fileName;
        persistentDataPath = Path.Combine(Application.persistentDataPath, fileName);
        streamingAssetsPath = Path.Combine(Application.streamingAssetsPath, fileName);

        // Coroutines run on the MonoBehaviourProxy singleton since this class is not a
        // MonoBehaviour.
        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(DownloadFromServer());
    }

    public void LoadFileFromPersistentDatapath(string fileName, bool forceLoadFromStreamingAssetsPath)
    {
        persistentDataPath = Path.Combine(Application.persistentDataPath, fileName);
        streamingAssetsPath = Path.Combine(Application.streamingAssetsPath, fileName);

        MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(LoadFromPersistentDataPath(forceLoadFromStreamingAssetsPath));
    }
    #endregion

    #region Coroutines
    private IEnumerator DownloadFromServer()
    {
        WWW fileWWW = new WWW(fileURL);
        yield return fileWWW;

        if (fileWWW != null && string.IsNullOrEmpty(fileWWW.error) && !fileWWW.text.IsNullOrEmpty())
        {
            SaveFileOnPersistentDataPath(fileWWW);
        }

        if (OnDowloadComplete != null)
        {
            OnDowloadComplete(fileWWW);
        }
    }

    private IEnumerator LoadFromPersistentDataPath(bool forceLoadFromStreamingAssetsPath)
    {
        // Forcing streaming assets also overwrites the persistent copy with the bundled file.
        if (!File.Exists(persistentDataPath) || forceLoadFromStreamingAssetsPath)
        {
            yield return MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(LoadFromStreamingAssetsPath());
        }
        else
        {
            string path = CustomUtil.RetrievePathWithWWWFormat(persistentDataPath);

            Debug.Log("LOAD FROM PERSISTENT DATA PATH: " + path);
            WWW fileWWW = new WWW(path);
            yield return fileWWW;
            
            // An empty persistent file falls back to the bundled file, which then replaces it.
            if (fileWWW == null || fileWWW.text.IsNullOrEmpty())
            {
                yield return MonoSingleton<MonoBehaviourProxy>.Instance.StartCoroutine(LoadFromStreamingAssetsPath());
                Debug.LogError("Couldn't find file in persistent data path.");

            }
            else
            {
                if (OnLoadComplete != null)
                {
                    OnLoadComplete(fileWWW, true);
                }
            }
        }
    }

    private IEnumerator LoadFromStreamingAssetsPath()
    {
        string path = CustomUtil.RetrievePathWithWWWFormat(streamingAssetsPath);

        Debug.Log("LOAD FROM STREAMING ASSETS PATH: " + path);
        WWW fileWWW = new WWW(path);
        yield return fileWWW;

        // When both sources fail no event is raised at all; only errors are logged.
        if (fileWWW == null || fileWWW.text.IsNullOrEmpty())
        {
            Debug.LogError("Couldn't find file in streaming assets path.");
        }
        else
        {
            SaveFileOnPersistentDataPath(fileWWW);

            if (OnLoadComplete != null)
            {
                OnLoadComplete(fileWWW, false);
            }
        }
    }
    #endregion

    #region Utils
    private void SaveFileOnPersistentDataPath(WWW wwwFile)
    {
        Debug.Log("SAVE FILE ON PERSISTENT DATA PATH: " + persistentDataPath);
        File.WriteAllText(persistentDataPath, StringCipher.Encrypt(wwwFile.text));
    }
    #endregion
}
