/*
 * Sends an HTTP request through Unity's WWW from one hidden, scene-persistent component and polls
 * it each frame against a 10 second budget. A timed-out or failed request is retried up to three
 * more times by running the coroutine again as a nested coroutine. Each failed attempt is added to
 * a list that is passed down through the nested calls and attached to the final success or error
 * response. A final timeout instead reports NetworkResponse.Timeout. The handler is called at most
 * once, from the innermost attempt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SendWWW : MonoBehaviour
{
    private static float TIMEOUT = 10;
    private const int RETRY_COUNT = 3;

    private static SendWWW mInstance;

    public static SendWWW Instance
    {
        get
        {
            // Created on first access. HideAndDontSave keeps the object out of the hierarchy and
            // DontDestroyOnLoad keeps it across scene loads, so every caller shares the same
            // coroutine host.
            if( mInstance == null )
            {
                GameObject go = new GameObject("SendWWW", typeof(SendWWW));
                mInstance = go.GetComponent<SendWWW>();
                mInstance.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(mInstance);
            }
            
            return mInstance;
        }
    }

    public void Send(string inHTTPString, byte[] inData, Hashtable inHeaders, Action<NetworkResponse> inHandler)
    {
        // Starts with the full retry budget and returns at once; the result arrives only through
        // inHandler.
        StartCoroutine(SendCoroutine(inHTTPString, inData, inHeaders, inHandler, RETRY_COUNT));
    }

    public IEnumerator SendCoroutine(string inHTTPString, byte[] inData, Hashtable inHeaders, Action<NetworkResponse> inHandler, int retryCount = RETRY_COUNT, List<NetworkResponse> retryResponses = null)
    {
        Debug.Log("============ SendCoroutine:" + inHTTPString);

        WWW loader;
        // A request with neither body nor headers uses the plain-URL form. Otherwise the Hashtable
        // headers are copied into a string dictionary, and any value that is not a string becomes
        // null.
        if (inData == null && inHeaders == null)
        {
            loader = new WWW(inHTTPString);
        }else{
            Dictionary<string, string> tmpHeaders = new Dictionary<string, string>();
            if(inHeaders != null)
            {
                foreach(string  key in inHeaders.Keys)
                {
                    tmpHeaders.Add(key, inHeaders[key] as string);
                }
            }

            loader = new WWW(inHTTPString, inData, tmpHeaders);
        }

        loader.threadPriority = ThreadPriority.Low;

        float duration = 0;
        // Elapsed time is the sum of frame deltas rather than wall-clock time. The loop also ends
        // as soon as an error is reported.
        while (!loader.isDone && duration < TIMEOUT && loader.error == null)
        {
            duration += Time.deltaTime;
            yield return 0;
        }

        // The timeout is checked before the error, so a request that runs out of time and errors
        // on the same frame is handled as a timeout.
        if (duration >= TIMEOUT)
        {
            if (retryCount > 0)
            {
                // Logs the attempt index: with three retries left this prints retry0, then retry1
                // and retry2.
                Debug.Log("retry" + (RETRY_COUNT - retryCount));
                if(retryResponses == null)
                {
                    retryResponses = new List<NetworkResponse>();
                }
                // Building the header object may throw; the attempt is then recorded with no
                // header and no text.
                try
                {
                    retryResponses.Add(new NetworkResponse(inHTTPString, new HTTPResponseHeader(loader.responseHeaders), loader.text, loader.error, null));
                }
                catch
                {
                    retryResponses.Add(new NetworkResponse(inHTTPString, null, null, loader.error, null));
                }
                // Waits for the nested attempt to finish, so this attempt's loader is disposed
                // only after every later attempt has completed.
                yield return StartCoroutine(SendCoroutine(inHTTPString, inData, inHeaders, inHandler, retryCount - 1, retryResponses));
            }
            else
            {
                // The timeout response does not carry the collected retry attempts.
                NetworkResponse response = NetworkResponse.Timeout(inHTTPString);
                if (inHandler != null)
                {
                    inHandler(response);
                }
            }
        }
        else
        {
            if (loader.error == null)
            {
                HTTPResponseHeader header = new HTTPResponseHeader(loader.responseHeaders);
                NetworkResponse response = new NetworkResponse(inHTTPString, header, loader.text, null, retryResponses);

                if (inHandler != null)
                {
                    inHandler(response);
                }
            }
            else
            {
                if(retryCount > 0)
                {
                    Debug.Log("retry" + (RETRY_COUNT - retryCount));
                    if(retryResponses == null)
                    {
                        retryResponses = new List<NetworkResponse>();
                    }
                    try
                    {
                        retryResponses.Add(new NetworkResponse(inHTTPString, new HTTPResponseHeader(loader.responseHeaders), null, loader.error, null));
                    }
                    catch
                    {
                        retryResponses.Add(new NetworkResponse(inHTTPString, null, null, loader.error, null));
                    }
                    yield return StartCoroutine(SendCoroutine(inHTTPString, inData, inHeaders, inHandler, retryCount - 1, retryResponses));
                }
                else
                {
                    // The final error response keeps all earlier attempts and falls back to no
                    // header if the header cannot be built.
                    NetworkResponse response = null;
                    try
                    {
                        HTTPResponseHeader header = new HTTPResponseHeader(loader.responseHeaders);
                        response = new NetworkResponse(inHTTPString, header, null, loader.error, retryResponses);
                    }
                    catch
                    {
                        response = new NetworkResponse(inHTTPString, null, null, loader.error, retryResponses);
                    }

                    if(inHandler != null)
                    {
                        inHandler(response);
                    }
                }
            }
        }
        loader.Dispose();
    }
}
