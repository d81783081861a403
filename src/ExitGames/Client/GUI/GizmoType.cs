namespace ExitGames.Client.GUI
{
    /// <summary>
    /// The shapes GizmoTypeDrawer draws.
    /// </summary>
    public enum GizmoType
    {
        WireSphere,
        Sphere,
        WireCube,
        Cube,
    }
}
