// Stand-in for Unity's value types Color, Color32, Rect, Bounds.
using System;

namespace UnityEngine
{
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color red => new Color(1f, 0f, 0f, 1f);
		public static Color green => new Color(0f, 1f, 0f, 1f);
		public static Color white => new Color(1f, 1f, 1f, 1f);
		public static Color yellow => new Color(1f, 0.921568632f, 0.0156862754f, 1f);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1f);
		public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
		public static bool operator ==(Color x, Color y) { var d = x - y; return d.r * d.r + d.g * d.g + d.b * d.b + d.a * d.a < 9.99999944E-11f; }
		public static bool operator !=(Color x, Color y) => !(x == y);
		public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		public override string ToString() => "RGBA(" + r.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + ", " + g.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + ", " + b.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + ", " + a.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + ")";
	}

	/// <summary>
	/// Has no four-byte constructor and no implicit conversion to or from Color, both of which
	/// Unity's Color32 provides.
	/// </summary>
	public struct Color32 : IEquatable<Color32>
	{
		public byte r, g, b, a;
		public bool Equals(Color32 o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object o) => o is Color32 c && Equals(c);
		public override int GetHashCode() => (r << 24) | (g << 16) | (b << 8) | a;
		public override string ToString() => "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
	}

	public struct Rect : IEquatable<Rect>
	{
		float mx, my, mw, mh;
		public Rect(float x, float y, float width, float height) { mx = x; my = y; mw = width; mh = height; }
		public float x { get => mx; set => mx = value; }
		public float y { get => my; set => my = value; }
		public float width { get => mw; set => mw = value; }
		public float height { get => mh; set => mh = value; }
		public Vector2 size { get => new Vector2(mw, mh); set { mw = value.x; mh = value.y; } }
		public Vector2 min { get => new Vector2(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
		public float xMin { get => Math.Min(mx, mx + mw); set { float o = xMax; mx = value; mw = o - mx; } }
		public float yMin { get => Math.Min(my, my + mh); set { float o = yMax; my = value; mh = o - my; } }
		public float xMax { get => Math.Max(mx, mx + mw); set => mw = value - mx; }
		public float yMax { get => Math.Max(my, my + mh); set => mh = value - my; }
		public bool Equals(Rect o) => mx == o.mx && my == o.my && mw == o.mw && mh == o.mh;
		public override bool Equals(object o) => o is Rect r && Equals(r);
		public override int GetHashCode() => mx.GetHashCode() ^ (mw.GetHashCode() << 2) ^ (my.GetHashCode() >> 2) ^ (mh.GetHashCode() >> 1);
		public override string ToString() => "(x:" + Mathf.F1(mx) + ", y:" + Mathf.F1(my) + ", width:" + Mathf.F1(mw) + ", height:" + Mathf.F1(mh) + ")";
	}

	/// <summary>
	/// Only min, max and SetMinMax are exposed; Unity's Bounds also has a center-and-size
	/// constructor and center, size and extents properties.
	/// </summary>
	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 c, e;
		public Vector3 min { get => c - e; set => SetMinMax(value, max); }
		public Vector3 max { get => c + e; set => SetMinMax(min, value); }
		public void SetMinMax(Vector3 min, Vector3 max) { e = (max - min) * 0.5f; c = min + e; }
		public static bool operator ==(Bounds a, Bounds b) => a.c == b.c && a.e == b.e;
		public static bool operator !=(Bounds a, Bounds b) => !(a == b);
		public bool Equals(Bounds o) => c.Equals(o.c) && e.Equals(o.e);
		public override bool Equals(object o) => o is Bounds b && Equals(b);
		public override int GetHashCode() => c.GetHashCode() ^ (e.GetHashCode() << 2);
		public override string ToString() => "Center: " + c + ", Extents: " + e;
	}
}
