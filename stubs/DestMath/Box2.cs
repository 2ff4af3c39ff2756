// Stand-in for Dest.Math (2D oriented boxes and their separating-axis intersection test).
using UnityEngine;

namespace Dest.Math
{
    public struct Box2
    {
        public Vector2 Center;
        public Vector2 Axis0;
        public Vector2 Axis1;
        public Vector2 Extents;

        public Box2(Vector2 center, Vector2 axis0, Vector2 axis1, Vector2 extents)
        {
            Center = center;
            Axis0 = axis0;
            Axis1 = axis1;
            Extents = extents;
        }

        public void CalcVertices(out Vector2 vertex0, out Vector2 vertex1, out Vector2 vertex2, out Vector2 vertex3)
        {
            float ax = Axis0.x * Extents.x, ay = Axis0.y * Extents.x;
            float bx = Axis1.x * Extents.y, by = Axis1.y * Extents.y;
            vertex0 = new Vector2(Center.x - ax - bx, Center.y - ay - by);
            vertex1 = new Vector2(Center.x + ax - bx, Center.y + ay - by);
            vertex2 = new Vector2(Center.x + ax + bx, Center.y + ay + by);
            vertex3 = new Vector2(Center.x - ax + bx, Center.y - ay + by);
        }
    }

    public static class Intersection
    {
        public static bool TestBox2Box2(ref Box2 box0, ref Box2 box1)
        {
            float dx = box1.Center.x - box0.Center.x, dy = box1.Center.y - box0.Center.y;
            return !Separated(box0.Axis0, dx, dy, ref box0, ref box1) && !Separated(box0.Axis1, dx, dy, ref box0, ref box1)
                && !Separated(box1.Axis0, dx, dy, ref box0, ref box1) && !Separated(box1.Axis1, dx, dy, ref box0, ref box1);
        }

        static bool Separated(Vector2 axis, float dx, float dy, ref Box2 a, ref Box2 b)
        {
            float r0 = a.Extents.x * Abs(Dot(a.Axis0, axis)) + a.Extents.y * Abs(Dot(a.Axis1, axis));
            float r1 = b.Extents.x * Abs(Dot(b.Axis0, axis)) + b.Extents.y * Abs(Dot(b.Axis1, axis));
            return Abs(dx * axis.x + dy * axis.y) > r0 + r1;
        }

        static float Dot(Vector2 u, Vector2 v) { return u.x * v.x + u.y * v.y; }
        static float Abs(float f) { return f < 0 ? -f : f; }
    }
}
