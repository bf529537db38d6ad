// Stand-in for the phone platform behind ExternalInterfaceHandler (ads, billing, sign-in, analytics,
// achievements, Facebook, rating, mic, quit). Plain: it records each request and answers through
// the callback. Billing answers unpaid ("false"); only a test's own call to AnswerPurchasesPaid
// makes it answer "true". Written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class PhonePlatform
{
    // Each request as "Type data", in the order sent.
    public static readonly List<string> Requests = new List<string>();
    public static bool MicOn { get; private set; }
    static bool sPurchasesPaid;

    // For tests only: billing answers "true" (paid) from now on.
    public static void AnswerPurchasesPaid(bool paid) { sPurchasesPaid = paid; }

    public static void Send(string type, string data, Action<string> answer)
    {
        Requests.Add((type + " " + data).Trim());
        string result = "true";
        if (type == "InAppConsumable" || type == "InAppNonConsumable") result = sPurchasesPaid ? "true" : "false";
        else if (type == "MicStatus") { MicOn = data == "1"; result = data; }
        else if (type == "ApplicationQuit") Application.Quit();
        if (answer != null) answer(result);
    }

    internal static void Reset()
    {
        Requests.Clear();
        MicOn = false;
        sPurchasesPaid = false;
    }
}
