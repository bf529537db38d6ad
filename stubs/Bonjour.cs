// Stand-in for the Bonjour plugin (GameCenter / Bluetooth match-up between two devices). It plays the
// other device on this machine: it connects at once, answers the number exchange with a number of
// its own, and the higher number plays first (PlayerPrefs "Player" 1, else 2). Shots sent are
// recorded. Written for this project.
using System.Collections.Generic;
using UnityEngine;

public static class Bonjour
{
    public static readonly List<float[]> SentShots = new List<float[]>();
    public static bool Authenticated { get; private set; }
    static int sNetwork;
    static System.Random sPeer = new System.Random();

    public static void Authenticate() { Authenticated = true; }

    public static void Connect(float number, int network) { sNetwork = network; }

    public static bool Connected(int network) { return network != 0 && network == sNetwork; }

    public static void SendSeconds(float number, int network)
    {
        if (!Connected(network) || PlayerPrefs.GetInt("Player") != 0) return;
        int peer;
        do peer = sPeer.Next(1, 1000); while (peer == (int)number);
        PlayerPrefs.SetInt("Player", number > peer ? 1 : 2);
    }

    public static void SendVelocityAngularVelocity(float[] shot, int network)
    {
        if (Connected(network)) SentShots.Add((float[])shot.Clone());
    }

    internal static void Reset()
    {
        SentShots.Clear();
        Authenticated = false;
        sNetwork = 0;
    }
}
