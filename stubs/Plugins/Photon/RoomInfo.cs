// Stand-in for PUN 1.x's RoomInfo (a lobby listing) and Room (the room this client is in).
using System.Collections;

public class RoomInfo
{
    public string name { get; private set; }
    public Hashtable customProperties { get; private set; }
    public int playerCount { get; internal set; }
    public int maxPlayers { get; private set; }

    internal RoomInfo(string name, Hashtable properties, int playerCount, int maxPlayers)
    {
        this.name = name; customProperties = properties; this.playerCount = playerCount; this.maxPlayers = maxPlayers;
    }
}

public class Room : RoomInfo
{
    internal Room(string name, Hashtable properties, int playerCount, int maxPlayers) : base(name, properties, playerCount, maxPlayers) { }
}
