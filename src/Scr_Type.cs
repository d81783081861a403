/*
 * Declares the heroType enum; none is its first and default value.
 */
using UnityEngine;

public class Scr_Type
{
    public enum heroType
    {
        none,
        block,
        gun,
    }
}
