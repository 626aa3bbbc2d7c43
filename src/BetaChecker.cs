/*
 * Decides whether this build's beta period is still open by asking a server for today's date and
 * for a list of per-version expiry dates, then raising OnSuccess or OnFail. Check starts the
 * CheckHasBetaExpired coroutine. That coroutine first runs TestConnection to set the shared
 * thereIsConnection flag, then downloads the date text and the timeout list in turn, waiting up to
 * five seconds for each. OnFail(true) reports a connection, timeout or empty-reply problem.
 * OnFail(false) means the dates were read and the current date is past the expiry. Events are
 * raised once per run with no retry, so listeners have to be attached before Check.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class BetaChecker : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Applied separately to each of the two downloads, so a run can wait about ten seconds beyond
    /// the connection test.
    /// </summary>
    private const float retrieveFileFromServerTimeout = 5; //In seconds.

    /// <summary>
    /// Written only by TestConnection and read after it finishes; cleared at the start of each run
    /// so an earlier result can't carry over.
    /// </summary>
    private bool thereIsConnection;
    private readonly string betaTimeoutURL = "http://updates.example/extranet/insanerobots/scripts/BetaTimeout.txt";
    private readonly string getDateURL = "http://updates.example/extranet/insanerobots/scripts/GetTime.php";
    #endregion

    #region Events
    public event Action OnSuccess;
    /// <summary>
    /// True for a missing connection, a timeout or an empty reply; false when the current date is
    /// past the expiry, which includes a version absent from the list.
    /// </summary>
    public event Action<bool> OnFail;
    #endregion

    #region Methods
    /// <summary>
    /// Each call starts an independent run; runs started together share thereIsConnection.
    /// </summary>
    public void Check()
    {
        StartCoroutine(CheckHasBetaExpired());
    }
    #endregion

    #region Coroutines
    private IEnumerator CheckHasBetaExpired()
    {
        thereIsConnection = false;
        yield return StartCoroutine(TestConnection());

        if (thereIsConnection)
        {
            float timeout = 0;
            // Fallback used when no line of the list matches GameConfig.versionNumber; it lies far
            // in the past, so an unlisted version always compares as late and gets OnFail(false).
            string timeoutDate = "01/01/1000";

            // CURRENT DATE
            WWW dateWWW = new WWW(getDateURL);
            // Polls in frame-length waits instead of yielding on the WWW so the wait can be cut
            // off; at 60 fps about 300 iterations reach the five-second limit.
            while (!dateWWW.isDone && timeout < retrieveFileFromServerTimeout)
            {
                timeout += Time.deltaTime;
                yield return new WaitForSeconds(Time.deltaTime);
            }

            if (!dateWWW.isDone)
            {
                if(OnFail != null)
                {
                    OnFail(true);
                }
            }
            else
            {
                // Reset so the timeout list download gets its own full five seconds.
                timeout = 0;

                // LOADING CURRENT DATE
                string currentDate = dateWWW.text;

                if (currentDate.IsNullOrEmpty())
                {
                    if (OnFail != null)
                    {
                        OnFail(true);
                    }
                }
                else
                {
                    // LOADING TIMEOUT DATE
                    WWW timeoutWWW = new WWW(betaTimeoutURL);
                    while (!timeoutWWW.isDone && timeout < retrieveFileFromServerTimeout)
                    {
                        timeout += Time.deltaTime;
                        yield return new WaitForSeconds(Time.deltaTime);
                    }

                    if (!timeoutWWW.isDone)
                    {
                        if (OnFail != null)
                        {
                            OnFail(true);
                        }
                    }
                    else
                    {
                        // LOADING TIMEOUT DATE
                        string betaTimeout = timeoutWWW.text;

                        if (betaTimeout.IsNullOrEmpty())
                        {
                            if (OnFail != null)
                            {
                                OnFail(true);
                            }
                        }
                        else
                        {
                            // GETTING TIMEOUT DATE BY VERSION
                            string[] lines = betaTimeout.Split('\n');

                            for (int i = 0; i < lines.Length; i++)
                            {
                                string[] words = lines[i].Split(' ');

                                if (words.Length < 2)
                                {
                                    continue;
                                }

                                string version = words[0];
                                string date = words[1];

                                if (version == GameConfig.versionNumber)
                                {
                                    timeoutDate = date;
                                    break;
                                }
                            }

                            // CHECKING DATES
                            Debug.Log("CURRENT DATE: " + currentDate);
                            Debug.Log("TIMEOUT DATE: " + timeoutDate);

                            // Both texts must match dd/MM/yyyy exactly; otherwise ParseExact
                            // throws a FormatException and neither event is raised.
                            var currentDateTime = DateTime.ParseExact(currentDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
                            var timeoutDateTime = DateTime.ParseExact(timeoutDate, "dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

                            Debug.Log("CURRENT DATE (Parsed): " + currentDateTime);
                            Debug.Log("TIMEOUT DATE (Parsed): " + timeoutDateTime);

                            int result = DateTime.Compare(currentDateTime, timeoutDateTime);
                            // Only a strictly later date counts as expired, so on the expiry day
                            // itself the check still succeeds.
                            bool isLate = currentDateTime > timeoutDateTime;
                            
                            if (isLate)
                            {
                                Debug.Log(currentDate + " is later than " + timeoutDate);
                            }
                            else
                            {
                                Debug.Log(currentDate + " is earlier or same as than " + timeoutDate);
                            }

                            if (isLate) // Late
                            {
                                if(OnFail != null)
                                {
                                    OnFail(false);
                                }
                            }
                            else // Earlier or same
                            {
                                if(OnSuccess != null)
                                {
                                    OnSuccess();
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if(OnFail != null)
            {
                OnFail(true);
            }
        }
    }

    /// <summary>
    /// Requests a fixed external page and treats any response without an error as a working
    /// connection; no timeout applies here, so the run waits as long as this request takes.
    /// </summary>
    private IEnumerator TestConnection() {
        WWW www = new WWW("http://google.com");
        yield return www;

        thereIsConnection = www.error == null;
    }
    #endregion
}
