/*
 * Builds Dest.Math Box2 shapes from transforms and draws them as editor gizmos.
 */
using UnityEngine;
using Dest.Math;

public class MathLibUtils
{
    /// <summary>
    /// localScale goes in as the box size, so parent scaling is not included.
    /// </summary>
    public static Box2 CreateBox2(Transform box)
    {
        return new Box2(box.position, box.right, box.up, box.localScale);
    }

    /// <summary>
    /// Draws the four edges in vertex order, closing back to the first, in the current Gizmos
    /// color.
    /// </summary>
    public static void DrawBox(ref Box2 box)
    {
        Vector2 vec0, vec1, vec2, vec3;
        box.CalcVertices(out vec0, out vec1, out vec2, out vec3);
        Gizmos.DrawLine(vec0, vec1);
        Gizmos.DrawLine(vec1, vec2);
        Gizmos.DrawLine(vec2, vec3);
        Gizmos.DrawLine(vec3, vec0);
    }

    public static void DrawBox(ref Box2 box, Color c)
    {
        // The color stays set for any gizmos drawn afterward.
        Gizmos.color = c;
        Vector2 vec0, vec1, vec2, vec3;
        box.CalcVertices(out vec0, out vec1, out vec2, out vec3);
        Gizmos.DrawLine(vec0, vec1);
        Gizmos.DrawLine(vec1, vec2);
        Gizmos.DrawLine(vec2, vec3);
        Gizmos.DrawLine(vec3, vec0);
    }

    /// <summary>
    /// Multiplies the local scales component-wise up the parent chain, ignoring rotation. For
    /// example, child (2,1,1) under parent (3,3,1) gives (6,3,1).
    /// </summary>
    public static Vector3 GetTransformWorldScale(Transform tran)
    {
        Transform temp = tran;
        Vector3 vct = tran.localScale;
        while(temp.parent != null)
        {
            vct = new Vector3(vct.x * temp.parent.localScale.x, vct.y * temp.parent.localScale.y, vct.z * temp.parent.localScale.z);
            temp = temp.parent;
        }
        return vct;
    }
}
