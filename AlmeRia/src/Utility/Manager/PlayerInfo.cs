using System;
using Microsoft.Xna.Framework;

namespace AlmeRia.Utility.Manager
{
	/// <summary>
	/// プレイヤー情報
	/// </summary>
	public class PlayerInfo
	{
		/// <summary>
		/// プレイヤー番号
		/// </summary>
		public PlayerIndex Index;
		/// <summary>
		/// タグの名前
		/// </summary>
		public string TagName;
		/// <summary>
		/// ゲーマータグが必要か
		/// </summary>
		public bool NeedGamerTag;
		/// <summary>
		/// オンラインが必要か
		/// </summary>
		public bool NeedOnline;
		/// <summary>
		/// 取得したゲーマータグ
		/// </summary>
		public object Tag;

		/// <summary>
		/// Only the index is set here. TagName stays null, Tag stays null, and both flags stay
		/// false until assigned.
		/// </summary>
		public PlayerInfo(PlayerIndex index)
		{
			Index = index;
		}
	}
}
