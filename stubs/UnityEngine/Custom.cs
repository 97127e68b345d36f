// Stands in for the game's RWCustom helpers (Custom maths, IntVector2): real formulas.
using UnityEngine;

namespace RWCustom
{
    public partial struct IntVector2
    {
        public int x, y;
        public IntVector2(int x, int y) { this.x = x; this.y = y; }
        public static bool operator ==(IntVector2 a, IntVector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(IntVector2 a, IntVector2 b) => !(a == b);
        public override bool Equals(object o) => o is IntVector2 v && v == this;
        public override int GetHashCode() => System.HashCode.Combine(x, y);
    }

    public static partial class Custom
    {
        public static RainWorld rainWorld;
        public static Vector2 DegToVec(float deg) => new Vector2(Mathf.Sin(deg * Mathf.Deg2Rad), Mathf.Cos(deg * Mathf.Deg2Rad));
        public static Vector2 RNV() => DegToVec(Random.value * 360f);
        public static Vector2 DirVec(Vector2 from, Vector2 to) => (to - from).normalized;
        public static Vector2 PerpendicularVector(Vector2 v) { v = v.normalized; return new Vector2(-v.y, v.x); }
        public static float Dist(Vector2 a, Vector2 b) => Vector2.Distance(a, b);
        public static bool DistLess(Vector2 a, Vector2 b, float dist) => (a - b).sqrMagnitude < dist * dist;
        public static float LerpMap(float val, float fromA, float fromB, float toA, float toB) => Mathf.Lerp(toA, toB, Mathf.InverseLerp(fromA, fromB, val));
        public static float LerpMap(float val, float fromA, float fromB, float toA, float toB, float exponent) => Mathf.Lerp(toA, toB, Mathf.Pow(Mathf.InverseLerp(fromA, fromB, val), exponent));
        public static int IntClamp(int val, int min, int max) => val < min ? min : val > max ? max : val;
        public static float Decimal(float f) => f - Mathf.Floor(f);
        static float Spread(float variation, float distributionPow)
        {
            float u = Mathf.Lerp(-1f, 1f, Random.value);
            return Mathf.Sign(u) * Mathf.Pow(Mathf.Abs(u), 1f / distributionPow) * variation;
        }
        public static float ClampedRandomVariation(float baseValue, float maxVariation, float distributionPow) => Mathf.Clamp01(baseValue + Spread(maxVariation, distributionPow));
        public static float WrappedRandomVariation(float baseValue, float maxVariation, float distributionPow) => Decimal(baseValue + Spread(maxVariation, distributionPow));
        public static Vector2 Bezier(Vector2 A, Vector2 cA, Vector2 B, Vector2 cB, float f)
        {
            float u = 1f - f;
            return A * (u * u * u) + cA * (3f * u * u * f) + cB * (3f * u * f * f) + B * (f * f * f);
        }
        public static Color HSL2RGB(float h, float s, float l)
        {
            if (s == 0f) return new Color(l, l, l);
            float q = l < 0.5f ? l * (1f + s) : l + s - l * s, p = 2f * l - q;
            return new Color(Hue(p, q, h + 1f / 3f), Hue(p, q, h), Hue(p, q, h - 1f / 3f));
        }
        static float Hue(float p, float q, float t)
        {
            t = Decimal(t);
            if (t < 1f / 6f) return p + (q - p) * 6f * t;
            if (t < 0.5f) return q;
            if (t < 2f / 3f) return p + (q - p) * (2f / 3f - t) * 6f;
            return p;
        }
        public static Vector3 RGB2HSL(Color c)
        {
            float max = Mathf.Max(c.r, Mathf.Max(c.g, c.b)), min = Mathf.Min(c.r, Mathf.Min(c.g, c.b)), l = (max + min) / 2f, d = max - min;
            if (d <= 0f) return new Vector3(0f, 0f, l);
            float s = l > 0.5f ? d / (2f - max - min) : d / (max + min), h;
            if (max == c.r) h = (c.g - c.b) / d + (c.g < c.b ? 6f : 0f); else if (max == c.g) h = (c.b - c.r) / d + 2f; else h = (c.r - c.g) / d + 4f;
            return new Vector3(h / 6f, s, l);
        }
    }
}
