/*
 * Reduces a panel texture to its element: both levels of each element map to the same ELEMENT,
 * NONE stays NONE, and FIELDELEMENT.NULL or any undefined value throws.
 */
using System;

namespace AlmeRia.Scene.PlayGame
{
	/// <summary>
	/// ゲーム用ユーティリティ
	/// </summary>
	internal static class GameUtil
	{
		/// <summary>
		/// FIELDELEMENTをELEMENTに変換
		/// </summary>
		/// <param name="field">FIELDELEMENT</param>
		/// <returns>ELEMENT</returns>
		/// <exception cref="System.Exception">定義されていないFIELDELEMENTのとき</exception>
		public static ELEMENT GetElement(FIELDELEMENT field)
		{
			switch (field)
			{
				case FIELDELEMENT.WOOD1: return ELEMENT.WOOD;
				case FIELDELEMENT.WOOD2: return ELEMENT.WOOD;
				case FIELDELEMENT.FIRE1: return ELEMENT.FIRE;
				case FIELDELEMENT.FIRE2: return ELEMENT.FIRE;
				case FIELDELEMENT.WATER1: return ELEMENT.WATER;
				case FIELDELEMENT.WATER2: return ELEMENT.WATER;
				case FIELDELEMENT.EARTH1: return ELEMENT.EARTH;
				case FIELDELEMENT.EARTH2: return ELEMENT.EARTH;
				case FIELDELEMENT.NONE: return ELEMENT.NONE;
				// NULL has no element counterpart here, so callers must keep it away from this
				// method.
				default: throw new Exception("illegal field element");
			}
		}
	}
}
