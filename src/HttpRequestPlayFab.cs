/*
 * Wraps one WWW request at a time and polls it every frame, exposing the outcome through
 * p_loading, p_error, p_errorMessage and p_fileData and then raising OnRequestFinished once.
 * Callers read the properties inside the callback. They may assign the callback just after
 * SendRequest, because completion is only detected in a later Update.
 */
using UnityEngine;

public class HttpRequestPlayFab : MonoBehaviour
{
    private float m_timeout;

    private WWW m_wwwRequest;

    public enum RequestError
    {
        NONE,
        EMPTY_RESPONSE,
        TIMEOUT,
        OTHER
    };

    public System.Action OnRequestFinished = delegate { };

    public bool p_loading
    {
        get;
        private set;
    }

    public RequestError p_error
    {
        get;
        private set;
    }

    public string p_errorMessage
    {
        get;
        private set;
    }

    public byte[] p_fileData
    {
        get;
        private set;
    }

    void Awake()
    {
        p_loading = false;
        p_errorMessage = null;
        p_fileData = null;
        p_error = RequestError.NONE;
    }

    void Update()
    {
        if (m_wwwRequest != null)
        {
            // The timeout counts down in seconds of frame time only while a request is pending.
            m_timeout -= Time.deltaTime;

            // The checks run in this order, so a reported error wins over an empty or finished
            // result, and the timeout applies only while the request is not done.
            if (!string.IsNullOrEmpty(m_wwwRequest.error))
            {
                p_errorMessage = m_wwwRequest.error;
                p_error = RequestError.OTHER;
                p_loading = false;
                m_wwwRequest.Dispose();
                m_wwwRequest = null;
                p_fileData = null;
                OnRequestFinished();
            }
            else if (m_wwwRequest.isDone && (m_wwwRequest.bytesDownloaded <= 0 || m_wwwRequest.text == null))
            {
                // A finished request with no bytes or no text counts as EMPTY_RESPONSE and leaves
                // p_fileData null.
                p_errorMessage = "REQUEST EMPTY RESPONSE";
                p_loading = false;
                m_wwwRequest.Dispose();
                m_wwwRequest = null;
                p_fileData = null;
                p_error = RequestError.EMPTY_RESPONSE;
                OnRequestFinished();
            }
            else if (m_wwwRequest.isDone)
            {
                p_errorMessage = null;
                p_loading = false;
                try
                {
                    // If reading bytes throws, the error is recorded and p_fileData keeps its
                    // previous value.
                    p_fileData = m_wwwRequest.bytes;
                    p_error = RequestError.NONE;
                }
                catch (System.Exception ex)
                {
                    p_errorMessage = ex.Message;
                    p_error = RequestError.OTHER;
                }
                m_wwwRequest.Dispose();
                m_wwwRequest = null;
                OnRequestFinished();
            }
            else if (m_timeout < 0)
            {
                p_errorMessage = "REQUEST TIMEOUT";
                p_loading = false;
                p_fileData = null;
                p_error = RequestError.TIMEOUT;
                m_wwwRequest.Dispose();
                m_wwwRequest = null;
                OnRequestFinished();
            }
        }
    }

    /// <summary>
    /// Starts a GET, or a POST when a form is given. Any request still pending is disposed and
    /// replaced, and its callback will not fire.
    /// </summary>
    public void SendRequest(string url, float timeout = 60f, WWWForm form = null)
    {
        if (m_wwwRequest != null)
            m_wwwRequest.Dispose();
        m_timeout = timeout;
        p_error = RequestError.NONE;
        p_errorMessage = null;
        if (form != null)
            m_wwwRequest = new WWW(url, form);
        else
            m_wwwRequest = new WWW(url);
        p_loading = true;
    }
}
