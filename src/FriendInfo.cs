using System;

using ExitGames.Client.Photon;


/// <summary>A friend as handled by the PhotonNetwork class.</summary>
public class FriendInfo
{
    /// <summary>
    /// Alias for UserId; code that uses it gets an obsolete warning when compiled.
    /// </summary>
    [Obsolete("Use UserId.")]
    public string Name { get { return this.UserId; } }

    #region Properties

    /// <summary>UserId (web-key) of this user (what's set via PhotonNetwork.AuthValues.UserID).</summary>
    public string UserId { get; protected internal set; }

    #endregion

    /// <summary>Online state of the friend. Only valid if CreateOption is DoNotCreate or CreateIfMissing and the friend was found.</summary>
    public bool IsOnline { get; protected internal set; }

    /// <summary>Name of room we're currently in.</summary>
    /// <remarks>
    /// If not empty the player is in fact in that room.
    /// If not empty but IsOnline is false, this could indicate the player just left.
    /// </remarks>
    public string Room { get; protected internal set; }

    /// <summary>Indicates whether the user is in a room or not</summary>
    public bool IsInRoom
    {
        get
        {
            // A friend counts as in a room only if also online, so a Room name kept on an offline
            // friend is ignored.
            return this.IsOnline && !string.IsNullOrEmpty(this.Room);
        }
    }

    /// <summary>Checks if the friend is online and in a room.</summary>
    public override string ToString()
    {
        // There are three states, e.g. "id42\t is: on master" for a friend who is online but not
        // in a room.
        return string.Format("{0}\t is: {1}", this.UserId, this.IsOnline ? (this.IsInRoom ? "playing" : "on master") : "offline");
    }
}
