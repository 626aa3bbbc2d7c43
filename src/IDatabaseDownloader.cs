/*
 * Starts a database download and signals completion through a parameterless event.
 */
using System;

public interface IDatabaseDownloader{
	event Action OnDownloadComplete;
	void DownloadDatabases();
}
