/*
 * Static helpers that send HTTP requests through UniRx's ObservableWWW, pass the response text to
 * res and report failures through errorRes. callServerPost and callServerGet prepend AppUrl to a
 * relative uri, callHttpGet takes a full URL, and checkError reads an error message from a parsed
 * JSON reply.
 */
using System;
using UnityEngine;
using UniRx;

public class NetworkManager : MonoBehaviour
{
    public static string AppUrl = "https://api.example/api/";

    public static void callServerPost(string uri, WWWForm form, NetworkRes res, NetworkErrorRes errorRes = null) {
        // Each attempt times out after 8 seconds, and failures are logged and retried with count 2
        // and a 1 second delay. A WWWErrorException that remains is caught and reported through
        // errorRes; any other error, such as a timeout, goes to errorResponse, which also calls
        // errorRes.
        ObservableWWW.Post(AppUrl + uri, form)
              .Timeout(System.TimeSpan.FromSeconds(8))
              .OnErrorRetry((Exception ex) => { Debug.Log("OnErrorRetry " + uri); },
              2, System.TimeSpan.FromSeconds(1))
              .CatchIgnore((WWWErrorException ex) => { if (errorRes != null) { errorRes(); } })
              .Subscribe(
                  x => res(x),
                  ex => {errorResponse(ex, errorRes);}
             );;
    }

    public static void callServerGet(string uri, NetworkRes res, NetworkErrorRes errorRes = null) {
        ObservableWWW.Get(AppUrl + uri)
              .Timeout(System.TimeSpan.FromSeconds(8))
              .OnErrorRetry((Exception ex) => { Debug.Log("OnErrorRetry " + uri); },
              2, System.TimeSpan.FromSeconds(1))
              .CatchIgnore((WWWErrorException ex) => { if (errorRes != null) { errorRes(); } })
              .Subscribe(
                  x => res(x),
                  ex => {errorResponse(ex, errorRes);
              }
             );;
    }

    public static void callHttpGet(string uri, NetworkRes res, NetworkErrorRes errorRes = null) {
        // Same chain, but with a 4 second delay between retries.
        ObservableWWW.Get(uri)
              .Timeout(System.TimeSpan.FromSeconds(8))
              .OnErrorRetry((Exception ex) => { Debug.Log("OnErrorRetry " + uri); },
              2, System.TimeSpan.FromSeconds(4))
              .CatchIgnore((WWWErrorException ex) => { if (errorRes != null) { errorRes(); } })
              .Subscribe(
                  x => res(x),
                  ex => {errorResponse(ex, errorRes);
              }
             );;
    }

    static void errorResponse(Exception ex, NetworkErrorRes errorRes) {
        Debug.Log("Sushi ErrorResponse called");
        Debug.LogException(ex);
        if (errorRes != null) { errorRes(); }
    }

    public static string checkError(SimpleJSON.JSONNode resData) {
        // Returns the Msg value when the reply has an Error entry, otherwise null.
        if (resData["Error"] != null) {
            return resData["Msg"];
        }
        return null;
    }
}
