// Stand-in for the game server: keeps every message the client sends and hands the replies that the
// example or a test gives it back to the client's receive point. It computes nothing.
using System;
using System.Collections.Generic;

public static class GameServerStandIn
{
    public static readonly List<object> Received = new List<object>();
    public static Action<int, object> Client;

    public static void Send(object msg)
    {
        Received.Add(msg);
        Console.WriteLine("[Server] received " + msg.GetType().Name);
    }

    public static void Reply(int id, object msg)
    {
        Console.WriteLine("[Server] reply " + id + " " + msg.GetType().Name);
        Client(id, msg);
    }
}
