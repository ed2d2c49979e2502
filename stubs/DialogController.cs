// Stand-in for the phone's store-review dialog: records each request and answers with the result it
// holds, 1 (closed) unless a test sets 0 (rated).
using System;
using System.Collections.Generic;

public static class DialogController
{
    public static List<string> requests = new List<string>();
    public static int result = 1;

    public static void ShowPingLun(string appId, Action<int> callback)
    {
        requests.Add(appId);
        callback(result);
    }
}
