// Host API of the PUN stand-in: plays the other player and the lobby (rooms, joins, leaves, RPCs).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public record PhotonRpc(string Method, PhotonTargets Target, object[] Args);

public static class PhotonHost
{
    public static Room LocalRoom { get { return PhotonNetwork.room; } }

    public static void ListRoom(string name, Hashtable properties, int playerCount = 1, int maxPlayers = 2)
    {
        PhotonNetwork.Rooms.RemoveAll(r => r.name == name);
        PhotonNetwork.Rooms.Add(new Room(name, properties ?? new Hashtable(), playerCount, maxPlayers));
        PhotonNetwork.Later(() => { if (PhotonNetwork.connected && PhotonNetwork.room == null) PhotonNetwork.Send("OnReceivedRoomListUpdate"); });
    }

    public static bool JoinLocalRoom()
    {
        Room r = PhotonNetwork.room;
        if (r == null || r.playerCount >= r.maxPlayers) return false;
        r.playerCount++;
        PhotonNetwork.Later(() => PhotonNetwork.Send("OnPhotonPlayerConnected"));
        return true;
    }

    public static bool OtherPlayerLeaves()
    {
        Room r = PhotonNetwork.room;
        if (r == null || r.playerCount < 2) return false;
        r.playerCount--;
        PhotonNetwork.Later(() => PhotonNetwork.Send("OnPhotonPlayerDisconnected"));
        return true;
    }

    public static void DeliverRpc(string methodName, params object[] args)
    {
        PhotonNetwork.Later(() =>
        {
            // Every PhotonView in the scene receives the call, whereas PUN delivers an RPC only to
            // the view whose ID matches the sender's.
            foreach (PhotonView v in Object.FindObjectsOfType(typeof(PhotonView))) v.Receive(methodName, args);
        });
    }

    public static List<PhotonRpc> TakeOutbox()
    {
        List<PhotonRpc> sent = new List<PhotonRpc>(PhotonNetwork.Outbox);
        PhotonNetwork.Outbox.Clear();
        return sent;
    }
}
