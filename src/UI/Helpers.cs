/*
 * Shared UI helpers: an integer 2D vector with basic arithmetic, plus static methods that fit a
 * sprite to a height and width limit, format a time span, clamp a value to -1..1 and draw a
 * wireframe cube with debug lines.
 */
using System;
using NGUI.Scripts.UI;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// The operators that mix in a Vector2 truncate its float parts toward zero, so (1, 1) + (2.7,
	/// -1.5) gives (3, 0).
	/// </summary>
	public struct IntVector2
	{
		public int x, y;
		public IntVector2(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
		
		public static IntVector2 operator +(IntVector2 a, IntVector2 b)
		{
			return new IntVector2(a.x + b.x, a.y + b.y);
		}

		public static IntVector2 operator +(IntVector2 a, Vector2 b)
		{
			return new IntVector2(a.x + (int)b.x, a.y + (int)b.y);
		}

		public static IntVector2 operator -(IntVector2 a, IntVector2 b)
		{
			return new IntVector2(a.x - b.x, a.y - b.y);
		}

		public static IntVector2 operator -(IntVector2 a, Vector2 b)
		{
			return new IntVector2(a.x - (int)b.x, a.y - (int)b.y);
		}

		public static IntVector2 operator *(IntVector2 a, int b)
		{
			return new IntVector2(a.x * b, a.y * b);
		}

		/// <summary>
		/// Compares fields only; Equals and GetHashCode are not overridden here, so they keep the
		/// default struct behavior.
		/// </summary>
		public static bool operator ==(IntVector2 a, IntVector2 b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(IntVector2 a, IntVector2 b)
		{
			return a.x != b.x || a.y != b.y;
		}

		private int sqrMagnitude
		{
			get { return x * x + y * y; }
		}
	}

	public static class GameHelper
	{
		/// <summary>
		/// Конвертирует спрайт к нужному размеру по параметру Height и, возможно, maxWidth
		/// </summary>
		/// <param name="sprite">Спрайт</param>
		/// <param name="height">Новое значение высоты</param>
		/// <param name="maxWidth">Максимальное значение ширины</param>
		public static void SetSpriteSizeByHeight(UISprite sprite, int height, int maxWidth = 0)
		{
			// The sprite is first reset to its native pixel size, so the scale factor below is
			// relative to that size and not to the earlier one.
			sprite.MakePixelPerfect();

			float koeff = (float)height / sprite.height;

			sprite.height = height;
			sprite.width = (int)(sprite.width * koeff);
			// Example: native 200 wide by 100 high, height 50 and maxWidth 50 give koeff 0.5 and a
			// size of 100 by 50. Since 100 > 50, koeffFit is 2, the width becomes 50 and the
			// height 25. A maxWidth of 0 skips this step.
			if (maxWidth > 0 && sprite.width > maxWidth)
			{
				// вычисляем коэффициент-превосходство
				var koeffFit = (float)sprite.width / maxWidth;
				sprite.width = maxWidth;
				// изменяем высоту, чтобы не исказить пропорции
				sprite.height = (int)(sprite.height / koeffFit);
			}
		}

		/// <summary>
		/// Предоставляет станадртную строку, отображающую прошедшее время
		/// </summary>
		public static string GetLocalizedTimeSpan(TimeSpan timeSpan)
		{
			// Hours are the truncated total, so 26.5 hours reads "h: 26 m: 30 s: 0". Minutes and
			// seconds are the parts within the current hour and minute, and a negative span gives
			// negative parts.
			return "h: " + (int) timeSpan.TotalHours + " m: " + timeSpan.Minutes + " s: " + timeSpan.Seconds;
		}

		/// <summary>
		/// Каким бы не был inputValue - возвращает значение в диапазоне от -1 до 1
		/// </summary>
		/// <param name="inputValue">Input value.</param>
		public static float ConstrainToPlusMinusOne(float inputValue)
		{
			// A NaN input fails both comparisons and is returned unchanged.
			if (inputValue < -1f)
			{
				inputValue = -1f;
			}

			if (inputValue > 1f)
			{
				inputValue = 1f;
			}

			return inputValue;
		}

		/// <summary>
		/// Рисует каркас куба в сцене
		/// </summary>
		/// <param name="pos">Центр куба</param>
		/// <param name="size">Длина одной стороны куба</param>
		/// <param name="color">Цвет</param>
		public static void DrawLinedCube(Vector3 pos, float size, Color color)
		{
			// Half the edge length. The calls below draw the four vertical edges, then the top and
			// bottom squares, twelve edges in all. Each line lasts one frame, so the method must
			// be called every frame for the cube to stay visible.
			var side = size/2;
			// лево
			Debug.DrawLine(new Vector3(pos.x - side, pos.y - side, pos.z - side), new Vector3(pos.x - side, pos.y + side, pos.z - side), color);
			Debug.DrawLine(new Vector3(pos.x - side, pos.y - side, pos.z + side), new Vector3(pos.x - side, pos.y + side, pos.z + side), color);
			// право
			Debug.DrawLine(new Vector3(pos.x + side, pos.y - side, pos.z - side), new Vector3(pos.x + side, pos.y + side, pos.z - side), color);
			Debug.DrawLine(new Vector3(pos.x + side, pos.y - side, pos.z + side), new Vector3(pos.x + side, pos.y + side, pos.z + side), color);
			
			// верх
			Debug.DrawLine(new Vector3(pos.x - side, pos.y + side, pos.z - side), new Vector3(pos.x + side, pos.y + side, pos.z - side), color);
			Debug.DrawLine(new Vector3(pos.x + side, pos.y + side, pos.z - side), new Vector3(pos.x + side, pos.y + side, pos.z + side), color);
			Debug.DrawLine(new Vector3(pos.x + side, pos.y + side, pos.z + side), new Vector3(pos.x - side, pos.y + side, pos.z + side), color);
			Debug.DrawLine(new Vector3(pos.x - side, pos.y + side, pos.z + side), new Vector3(pos.x - side, pos.y + side, pos.z - side), color);

			// низ
			Debug.DrawLine(new Vector3(pos.x - side, pos.y - side, pos.z - side), new Vector3(pos.x + side, pos.y - side, pos.z - side), color);
			Debug.DrawLine(new Vector3(pos.x + side, pos.y - side, pos.z - side), new Vector3(pos.x + side, pos.y - side, pos.z + side), color);
			Debug.DrawLine(new Vector3(pos.x + side, pos.y - side, pos.z + side), new Vector3(pos.x - side, pos.y - side, pos.z + side), color);
			Debug.DrawLine(new Vector3(pos.x - side, pos.y - side, pos.z + side), new Vector3(pos.x - side, pos.y - side, pos.z - side), color);
		}
	}
}
