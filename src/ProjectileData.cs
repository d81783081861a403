/*
 * Holds one projectile's position, rotation, scale, expiry, team and damage values; renderData
 * combines the first three into a single TRS matrix.
 */
using UnityEngine;

public class ProjectileData
{
    public Vector3 pos;
    public Quaternion rot;
    public Vector3 scale;
    public float experation;
    public int team;
    public float damage;
    public float damageScale;

    public Matrix4x4 renderData
    {
        get
        {
            return Matrix4x4.TRS(pos, rot, scale);
        }
    }
}
