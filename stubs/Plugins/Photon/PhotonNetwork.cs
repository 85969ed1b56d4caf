// Stand-in for PUN 1.x's PhotonNetwork: an in-process lobby server whose callbacks reach every object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }

/// <summary>
/// Only these three targets exist here, without PUN's buffered and via-server targets.
/// </summary>
public enum PhotonTargets { All, Others, MasterClient }

public static class PhotonNetwork
{
    internal static readonly List<Room> Rooms = new List<Room>();
    internal static readonly List<PhotonRpc> Outbox = new List<PhotonRpc>();
    static readonly List<Action> held = new List<Action>();
    static int session;
    static bool queueRunning = true;

    static PhotonNetwork()
    {
        EngineHost.Resetting += () =>
        {
            Rooms.Clear(); Outbox.Clear(); held.Clear(); session++;
            queueRunning = true; connectionState = ConnectionState.Disconnected; room = null; playerName = "";
        };
    }

    public static ConnectionState connectionState { get; private set; }
    public static bool connected { get { return connectionState == ConnectionState.Connected; } }
    public static string playerName { get; set; } = "";
    public static Room room { get; private set; }

    public static bool isMessageQueueRunning
    {
        get { return queueRunning; }
        set { if (value && !queueRunning) EngineHost.Post(Flush); queueRunning = value; }
    }

    public static void ConnectUsingSettings(string gameVersion)
    {
        if (connectionState != ConnectionState.Disconnected) return;
        connectionState = ConnectionState.Connecting;
        Later(() => { connectionState = ConnectionState.Connected; Send("OnConnectedToPhoton"); JoinLobby(); });
    }

    public static RoomInfo[] GetRoomList() { return connected ? Rooms.ToArray() : new RoomInfo[0]; }

    public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
    {
        Later(() =>
        {
            if (!connected || room != null || Rooms.Exists(r => r.name == roomName)) { Send("OnPhotonCreateRoomFailed"); return; }
            // isVisible, isOpen and propsToListInLobby are ignored, and the new room is never
            // added to Rooms, so GetRoomList does not show it.
            room = new Room(roomName, customRoomProperties ?? new Hashtable(), 1, maxPlayers);
            Send("OnCreatedRoom"); Send("OnJoinedRoom");
        });
    }

    public static void JoinRoom(RoomInfo listedRoom)
    {
        Later(() =>
        {
            Room r = Rooms.Find(x => x.name == listedRoom.name);
            if (!connected || room != null || r == null || r.playerCount >= r.maxPlayers) { Send("OnPhotonJoinRoomFailed"); return; }
            r.playerCount++;
            room = r;
            Send("OnJoinedRoom");
        });
    }

    public static void LeaveRoom()
    {
        if (room == null) return;
        Exit();
        Later(() => { Send("OnLeftRoom"); if (connected && room == null) JoinLobby(); }, true);
    }

    public static void Disconnect()
    {
        if (connectionState == ConnectionState.Disconnected) return;
        Exit();
        session++; held.Clear();
        connectionState = ConnectionState.Disconnected;
        Later(() => Send("OnDisconnectedFromPhoton"));
    }

    static void Exit()
    {
        if (room != null && --room.playerCount <= 0) Rooms.Remove(room);
        room = null;
    }

    static void JoinLobby() { Send("OnJoinedLobby"); Send("OnReceivedRoomListUpdate"); }

    internal static void Later(Action action, bool always = false)
    {
        int s = session;
        EngineHost.Post(() =>
        {
            if (!always && s != session) return;
            if (queueRunning) action(); else held.Add(action);
        });
    }

    static void Flush()
    {
        while (queueRunning && held.Count > 0) { Action a = held[0]; held.RemoveAt(0); a(); }
    }

    internal static void Send(string message)
    {
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
            if (go != null) go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
    }
}
