// Stand-in for Unity's Mathf (UnityEngine): float math helpers, clamped Lerp, rounding, 2D Perlin noise.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = MathF.PI;
		public const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Abs(float f)
		{
			return MathF.Abs(f);
		}

		public static float Sin(float f)
		{
			return MathF.Sin(f);
		}

		public static float Cos(float f)
		{
			return MathF.Cos(f);
		}

		public static float Atan(float f)
		{
			return MathF.Atan(f);
		}

		public static float Atan2(float y, float x)
		{
			return MathF.Atan2(y, x);
		}

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}

		public static int CeilToInt(float f)
		{
			return (int)MathF.Ceiling(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)MathF.Floor(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)MathF.Round(f);
		}

		public static float PerlinNoise(float x, float y)
		{
			int xi = FloorToInt(x);
			int yi = FloorToInt(y);
			float xf = x - xi;
			float yf = y - yi;
			float u = xf * xf * xf * (xf * (xf * 6f - 15f) + 10f);
			float v = yf * yf * yf * (yf * (yf * 6f - 15f) + 10f);
			float a = Lerp(Grad(xi, yi, xf, yf), Grad(xi + 1, yi, xf - 1f, yf), u);
			float b = Lerp(Grad(xi, yi + 1, xf, yf - 1f), Grad(xi + 1, yi + 1, xf - 1f, yf - 1f), u);
			// The result is clamped to 0..1, while Unity's PerlinNoise can fall slightly outside
			// that range. The gradients here come from a hash of the cell corners, so the values
			// differ from Unity's.
			return Clamp01(0.5f + 0.5f * Lerp(a, b, v));
		}

		static float Grad(int xi, int yi, float x, float y)
		{
			int h = xi * 374761393 + yi * 668265263;
			h = (h ^ (h >> 13)) * 1274126177;
			h ^= h >> 16;
			return ((h & 1) == 0 ? x : -x) + ((h & 2) == 0 ? y : -y);
		}
	}
}
