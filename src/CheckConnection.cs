/*
 * Tracks whether this client's own heartbeat still comes back through the shared broadcast packet
 * manager, and switches scenes when that changes. Start runs three coroutines that share the
 * static HasConnection flag. One sends a heartbeat every 5 seconds while connected. One sets the
 * flag each second from received packets. One disconnects and loads the reconnect scene after a
 * sustained loss.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckConnection : MonoBehaviour
{
    public static bool HasConnection = false;
    private static string identifier;

    public static string Identifier
    {
        get
        {
            if (identifier == null)
            {
                // Built once and cached statically; the random suffix makes the identifier differ
                // between runs on the same device.
                identifier = SystemInfo.deviceUniqueIdentifier + UnityEngine.Random.value;
            }
            return identifier;
        }
    }

    void Start()
    {
        StartCoroutine(SendLoop());
        StartCoroutine(ReceiveLoop());
        StartCoroutine(RetryLoop());
    }

    IEnumerator ReceiveLoop()
    {
        // Starting at float.MinValue keeps HasConnection false until the first packet arrives.
        float lastPing = float.MinValue;

        while (true)
        {
            try
            {
                var packets = BroadcastPacketManager.Instance.PopPackets("CheckConnection");

                if (packets != null && packets.Count > 0)
                {
                    lastPing = Time.time;
                }

                // A packet at 100s keeps this true until just before 115s.
                HasConnection = lastPing + 15 > Time.time;

                if (HasConnection && Application.loadedLevelName == "Reconnect")
                {
                    SceneManager.LoadTitle(false);
                }
            }
            catch (Exception e)
            {
                // Catching here keeps one failed poll from ending the coroutine for good.
                Debug.LogWarning(e.ToString());
            }

            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator SendLoop()
    {
        while (true)
        {
            if (BroadcastPacketManager.Instance.IsConnected)
            {
                BroadcastPacketManager.Instance.Send(
                   "CheckConnection",
                   "com.welsarex.tienlen.checkconnection/" + Identifier,
                   "[]"
               );
            }

            yield return new WaitForSeconds(5);
        }
    }

    IEnumerator RetryLoop()
    {
        // Chosen once from the scene loaded at start.
        float waitTime = 25;

        if (Application.loadedLevelName == "Reconnect")
        {
            waitTime = 15;
        }

        while (true)
        {
            yield return new WaitForSeconds(1);

            if (!CheckConnection.HasConnection)
            {
                // Rechecks after a further 25 seconds, or 15 on the reconnect scene; break makes
                // the disconnect happen only once.
                yield return new WaitForSeconds(waitTime);

                if (!CheckConnection.HasConnection)
                {
                    BroadcastPacketManager.Instance.Disconnect();
                    SceneManager.LoadReconnect(false);
                    break;
                }
            }
        }
    }
}
