/*
 * Downloads the database list from a fixed server address one file at a time. Each completion
 * advances currentFileIndex and requests the next file, and after the last one it raises
 * OnDownloadComplete and detaches. The downloaded content is not read here.
 */
using UnityEngine;
using System;

public class ServerDatabaseDownloader : BaseDatabaseHandler, IDatabaseDownloader {

    public event Action OnDownloadComplete;

    private readonly string databaseURL = "http://game-data.example/scripts/databases";

    // -------------------------------------------------------------------------

    public void DownloadDatabases () {
        currentFileIndex = 0;

        downloadHelper = new ServerFileDownloadHelper ();
        downloadHelper.OnDowloadComplete += HandleOnDownloadComplete;

        var fileName = CreateFileName (CurrentDatabaseFileData);
        downloadHelper.DownloadFileFromServer (databaseURL, fileName);
    }

    void HandleOnDownloadComplete (WWW wwwFile) {
        currentFileIndex++;
        if (currentFileIndex < this.databaseFileNames.Length) {
            var fileName = CreateFileName (CurrentDatabaseFileData);
            downloadHelper.DownloadFileFromServer (databaseURL, fileName);
        } else {
            if (OnDownloadComplete != null)
                OnDownloadComplete ();

            downloadHelper.OnDowloadComplete -= HandleOnDownloadComplete;
        }
    }
}
