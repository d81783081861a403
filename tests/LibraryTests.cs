/*
 * Checks small library pieces on their own: how FriendInfo reports its states and text, which
 * Gizmos call GizmoTypeDrawer makes for each GizmoType, the matrix ProjectileData builds, and that
 * GetActive follows an inactive parent while activeSelf does not.
 */
using System;
using System.IO;
using System.Linq;
using ExitGames.Client.GUI;
using UnityEngine;
using Xunit;

public class LibraryTests
{
    class Friend : FriendInfo
    {
        /// <summary>
        /// The subclass sets UserId, IsOnline and Room directly, so each of the three states can be
        /// built: online with a room, online without one, and offline.
        /// </summary>
        public Friend(bool online, string room) => (UserId, IsOnline, Room) = ("id42", online, room);
    }

    [Fact]
    public void FriendInfoTellsItsThreeStates()
    {
        Assert.True(new Friend(true, "r").IsInRoom);
        Assert.False(new Friend(false, "r").IsInRoom);
        Assert.Equal("id42\t is: playing", new Friend(true, "r").ToString());
        Assert.Equal("id42\t is: on master", new Friend(true, null).ToString());
        Assert.Equal("id42\t is: offline", new Friend(false, "r").ToString());
    }

    [Fact]
    public void GizmoTypeDrawerDrawsEachTypeInItsColour()
    {
        var log = new StringWriter();
        // The console is captured because the Gizmos stub prints each draw through Debug.Log. With
        // size 2, spheres get radius 1 and cubes a side of 2, one line per GizmoType in enum
        // order.
        Console.SetOut(log);
        foreach (GizmoType type in Enum.GetValues(typeof(GizmoType))) GizmoTypeDrawer.Draw(Vector3.zero, type, new Color(1, 0, 0), 2);
        var red = " RGBA(1.0, 0.0, 0.0, 1.0)";
        Assert.Equal(string.Join("", new[] { "DrawWireSphere (0.0, 0.0, 0.0) 1", "DrawSphere (0.0, 0.0, 0.0) 1",
            "DrawWireCube (0.0, 0.0, 0.0) (2.0, 2.0, 2.0)", "DrawCube (0.0, 0.0, 0.0) (2.0, 2.0, 2.0)" }.Select(d => "Gizmos." + d + red + Environment.NewLine)), log.ToString());
    }

    [Fact]
    public void ProjectileRenderDataIsTheTrsMatrix()
    {
        // A 90° turn about z with scale 2 puts cos·2 = 0 in m00, sin·2 = 2 in m10 and -2 in m01;
        // m22 is the plain z scale of 2, and the last column holds the position with m33 = 1.
        var m = new ProjectileData { pos = new Vector3(1, 2, 3), rot = Quaternion.Euler(0, 0, 90), scale = new Vector3(2, 2, 2) }.renderData;
        Assert.Equal((1f, 2f, 3f, 1f), (m.m03, m.m13, m.m23, m.m33));
        Assert.Equal(0, m.m00, 5);
        Assert.Equal(2, m.m10, 5);
        Assert.Equal(-2, m.m01, 5);
        Assert.Equal(2, m.m22, 5);
    }

    [Fact]
    public void GetActiveIsFalseUnderAnInactiveParent()
    {
        var parent = new GameObject("parent");
        var child = new GameObject("child");
        child.transform.SetParent(parent.transform);
        parent.SetActive(false);
        Assert.True(child.activeSelf);
        Assert.False(child.GetActive());
    }
}
