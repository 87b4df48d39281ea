/*
 * Shows fixed error and warning dialogs through the XNA Guide, taking titles, body text and button
 * labels from a localized text dictionary. Initialize must run first to load that dictionary with
 * a private ContentManager. Each public entry point picks a dialog kind and a text label and
 * passes on the caller's callback, which receives the asynchronous result.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;
using Hound.Text;

namespace AlmeRia.Utility.Manager
{
	/// <summary>
	/// Xbox 360側の決め打ちメッセージウィンドウ
	/// </summary>
	internal static class MessageBox
	{
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="gm">Microsoft.Xna.Framework.Game</param>
		public static void Initialize(Game gm)
		{
			// A separate ContentManager that shares the game's root directory owns this dictionary
			// apart from the game's main content.
			m_ContentManager = new ContentManager(gm.Services, gm.Content.RootDirectory);
			m_Text = m_ContentManager.Load<LocalizedTextDictionary>("Font/MsgBoxTextlist");
		}

		/// <summary>
		/// エラーメッセージを出力
		/// </summary>
		/// <param name="idx">Microsoft.Xna.Framework.PlayerIndex</param>
		/// <param name="callback">System.AsyncCallback</param>
		/// <param name="textlabel">表記するテキストラベル</param>
		private static void MessageError(PlayerIndex? idx,
			AsyncCallback callback, string textlabel)
		{
			// Checks the dictionary, the only thing the lookups below need.
			if (m_Text == null)
			{
				throw new Exception("messagebox not initialize");
			}

			string title = m_Text["title_error"];
			string text = m_Text[textlabel];
			string button = m_Text["btn_yes"];
			string[] buttons = new string[] { button };

			// A null index uses the overload that takes no player index; otherwise the dialog is
			// shown for the given player.
			if (idx == null)
			{
				Guide.BeginShowMessageBox(title, text, buttons, 0,
					MessageBoxIcon.Error, callback, null);
			}
			else
			{
				Guide.BeginShowMessageBox((PlayerIndex)idx, title, text, buttons, 0,
					MessageBoxIcon.Error, callback, null);
			}
		}

		/// <summary>
		/// 警告メッセージを出力
		/// </summary>
		/// <param name="idx">Microsoft.Xna.Framework.PlayerIndex</param>
		/// <param name="callback">System.AsyncCallback</param>
		/// <param name="textlabel">表記するテキストラベル</param>
		private static void MessageWarning(PlayerIndex? idx,
			AsyncCallback callback, string textlabel)
		{
			if (m_Text == null)
			{
				throw new Exception("messagebox not initialize");
			}

			string title = m_Text["title_warning"];
			string text = m_Text[textlabel];
			string button = m_Text["btn_yes"];
			string button2 = m_Text["btn_no"];
			// Yes is index 0 and gets the default focus, and No is index 1; the callback must read
			// the chosen index to tell them apart.
			string[] buttons = new string[] { button, button2 };

			if (idx == null)
			{
				Guide.BeginShowMessageBox(title, text, buttons, 0,
					MessageBoxIcon.Alert, callback, null);
			}
			else
			{
				Guide.BeginShowMessageBox((PlayerIndex)idx, title, text, buttons, 0,
					MessageBoxIcon.Alert, callback, null);
			}
		}

		/// <summary>
		/// サインアウト時の決め打ちメッセージ
		/// </summary>
		/// <param name="callback">System.AsyncCallback</param>
		public static void SignOut(PlayerIndex idx, AsyncCallback callback)
		{
			MessageError(idx, callback, "text_loginormember");
		}

		/// <summary>
		/// サインインチェック時の決め打ちメッセージ
		/// </summary>
		/// <param name="callback">System.AsyncCallback</param>
		public static void SignInCheck(AsyncCallback callback)
		{
			// Passes no player index, so this warning goes through the overload that takes no
			// player.
			MessageWarning(null, callback, "text_savescore");
		}

		/// <summary>
		/// ストレージチェック時の決め打ちメッセージ
		/// </summary>
		/// <param name="callback">System.AsyncCallback</param>
		public static void StorageCheck(PlayerIndex idx, AsyncCallback callback)
		{
			MessageWarning(idx, callback, "text_savestorage");
		}

		private static ContentManager m_ContentManager;
		private static LocalizedTextDictionary m_Text;
	}
}
