/*
 * Turns hex colour text into a Unity Color.
 */
using System;
using UnityEngine;

namespace AnimationEngine
{
	internal static class ColorUtil
	{
		/// <summary>
		/// Parses "#RRGGBBAA".
		/// </summary>
		internal static Color GetColor(string hex)
		{
			uint value = Convert.ToUInt32(hex.TrimStart('#'), 16);
			// The top byte is red, and each byte is divided by 255, so FF gives 1.
			return new Color((value >> 24) / 255f, (value >> 16 & 0xFF) / 255f, (value >> 8 & 0xFF) / 255f, (value & 0xFF) / 255f);
		}
	}
}
