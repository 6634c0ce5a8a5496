/*
 * Extension methods that replace one component of a Vector2 or Vector3 in place. The vector is
 * passed by ref, so the call needs a variable or field, not a property.
 */
using UnityEngine;
public static class Extension
{
    public static void SetX(this ref Vector3 v, float x)
    {
        v = new Vector3(x, v.y, v.z);
    }
    public static void SetY(this ref Vector3 v, float y)
    {
        v = new Vector3(v.x, y, v.z);
    }
    public static void SetZ(this ref Vector3 v, float z)
    {
        v = new Vector3(v.x, v.y, z);
    }
    
    public static void SetX(this ref Vector2 v, float x)
    {
        v = new Vector2(x, v.y);
    }
    public static void SetY(this ref Vector2 v, float y)
    {
        v = new Vector2(v.x, y);
    }
}
