using UnityEngine;

namespace ExitGames.Client.GUI
{
    /// <summary>
    /// Provides methods to help draw Gizmos at runtime using DrawMode enum.
    /// </summary>
    public class GizmoTypeDrawer
    {
        /// <summary>
        /// Draws a type of Gizmo at runtime.
        /// </summary>
        /// <param name="center">The position to draw the gizmo at</param>
        /// <param name="type">The type of gizmo to draw: Cube or Sphere, wire or solid</param>
        /// <param name="color">The color to draw the gizmo</param>
        /// <param name="size">The size of the gizmo</param>
        public static void Draw(Vector3 center, GizmoType type, Color color, float size)
        {
            // Gizmos draw with the current color, which stays set for later gizmo calls; drawing
            // works only from OnDrawGizmos or OnDrawGizmosSelected.
            Gizmos.color = color;

            // A type not listed below draws nothing and only changes the color.
            switch (type)
            {
                case GizmoType.Cube:
                    Gizmos.DrawCube(center, Vector3.one * size);
                    break;
                case GizmoType.Sphere:
                    // Size is a diameter, so size 2 gives a sphere of radius 1 that matches a cube
                    // with 2-unit edges.
                    Gizmos.DrawSphere(center, size * 0.5f);
                    break;
                case GizmoType.WireCube:
                    Gizmos.DrawWireCube(center, Vector3.one * size);
                    break;
                case GizmoType.WireSphere:
                    Gizmos.DrawWireSphere(center, size * 0.5f);
                    break;
            }
        }
    }
}
