/*
 * Keeps a connectivity flag current by trying to open a fixed web address at intervals. Update
 * counts the cooldown down in unscaled time; the cooldown starts at zero, so the first check runs
 * on the first frame. Each check runs on a new thread. It sets the volatile flag true when the
 * read opens and false on a WebException, then sets the next cooldown: 120 seconds after success,
 * 45 after failure.
 */
using UnityEngine;
using System.Net;
using System.IO;
using System.Threading;

public class NetworkChecker : Singleton<NetworkChecker>
{
    #region Fields
    private volatile bool m_isConnectedToInternet;
    private volatile float m_cooldownTime;
    #endregion

    #region Properties
    public bool p_isConnectedToInternet
    {
        get { return m_isConnectedToInternet; }
    }
    #endregion

    #region MonoBehaviour callbacks
    private void Update()
    {
        m_cooldownTime = m_cooldownTime - Time.unscaledDeltaTime;

        if (m_cooldownTime < 0.0f)
        {
            Debug.Log("Internet request, prev status: " + p_isConnectedToInternet);

            // Holds off further checks while the worker runs; the worker's finally block replaces
            // this value.
            m_cooldownTime = 9999999.0f;
            DetermineNetworkReachability();
        }
    }
    #endregion

    #region Private methods
    private void NetworkReachabilityWorker()
    {
        WebClient webClient = null;
        Stream stream = null;

        try
        {
            webClient = new WebClient();
            stream = webClient.OpenRead("http://www.google.com");

            m_isConnectedToInternet = true;
        }
        catch (WebException )
        {
            m_isConnectedToInternet = false;
        }
        finally
        {
            if (webClient != null)
                webClient.Dispose();

            if (stream != null)
                stream.Dispose();

            m_cooldownTime = m_isConnectedToInternet ? 120.0f : 45.0f;
        }
    }

    private void DetermineNetworkReachability()
    {
        Thread newThread = new Thread(new ThreadStart(NetworkReachabilityWorker));
        newThread.Start();
    }
    #endregion
}
