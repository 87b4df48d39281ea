/*
 * Holds one texture per field element in a dictionary that is filled in two steps. Initialize
 * creates all nine keys but loads only the NONE texture, leaving the other slots null. Load then
 * fills the remaining eight, and IsLoad reports true only once every slot holds a texture. The
 * indexer returns whatever a slot holds, so reading a field texture between Initialize and Load
 * gives null rather than an error.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace AlmeRia.Scene.PlayGame
{
	/// <summary>
	/// フィールド分ごとに異なるテクスチャ管理
	/// </summary>
	class FieldPanelTexture
	{
		//--- フィールドテクスチャファイル名
		private readonly string TEXFILE_NONE   = "Model/Field/panel_siro";
		private readonly string TEXFILE_WOOD1  = "Model/Field/panel_mori";
		private readonly string TEXFILE_WOOD2  = "Model/Field/panel_mori_2";
		private readonly string TEXFILE_FIRE1  = "Model/Field/panel_are";
		private readonly string TEXFILE_FIRE2  = "Model/Field/panel_areti__2";
		private readonly string TEXFILE_WATER1 = "Model/Field/panel_yuki";
		private readonly string TEXFILE_WATER2 = "Model/Field/panel_yuki_2";
		private readonly string TEXFILE_EARTH1 = "Model/Field/panel_hei";
		private readonly string TEXFILE_EARTH2 = "Model/Field/panel_heigen__2";

		//--- フィールドデータ
		private Dictionary<FIELDELEMENT,Texture2D> m_TexField;

		//--- プロパティ
		/// <summary>テクスチャ取得</summary>
		public Texture2D this[FIELDELEMENT elem]
		{
			get {
				if ( m_TexField != null &&
					 m_TexField.ContainsKey(elem) ) {
					 return ( m_TexField[elem] );
				}
				// Reached before Initialize, after Destroy, or for a key outside the nine added in
				// Initialize.
				throw ( new System.Exception("illegal access") );
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public bool Initialize( ContentManager content )
		{
			// A second call leaves the existing dictionary untouched and returns false.
			if ( m_TexField == null ) {
				// The capacity of 9 matches the nine keys added below.
				m_TexField = new Dictionary<FIELDELEMENT,Texture2D>(9);
				m_TexField.Add( FIELDELEMENT.NONE, content.Load<Texture2D>(TEXFILE_NONE) );
				m_TexField.Add( FIELDELEMENT.WOOD1, null );
				m_TexField.Add( FIELDELEMENT.WOOD2, null );
				m_TexField.Add( FIELDELEMENT.FIRE1, null );
				m_TexField.Add( FIELDELEMENT.FIRE2, null );
				m_TexField.Add( FIELDELEMENT.WATER1, null );
				m_TexField.Add( FIELDELEMENT.WATER2, null );
				m_TexField.Add( FIELDELEMENT.EARTH1, null );
				m_TexField.Add( FIELDELEMENT.EARTH2, null );
				return ( true );
			}
			return ( false );
		}
		/// <summary>
		/// 破棄
		/// </summary>
		public void Destroy()
		{
			if ( m_TexField != null ) {
				foreach ( KeyValuePair<FIELDELEMENT,Texture2D> pair in m_TexField ) {
					if ( pair.Value != null ) {
						pair.Value.Dispose();
					}
				}
				m_TexField.Clear();
			}
			// After this the indexer throws and IsLoad returns false until Initialize runs again.
			m_TexField = null;
		}
		/// <summary>
		/// ロード
		/// </summary>
		public void Load( ContentManager content )
		{
			// Without a prior Initialize this does nothing, and IsLoad stays false.
			if ( m_TexField != null ) {
				m_TexField[FIELDELEMENT.WOOD1] = content.Load<Texture2D>(TEXFILE_WOOD1);
				m_TexField[FIELDELEMENT.WOOD2] = content.Load<Texture2D>(TEXFILE_WOOD2);
				m_TexField[FIELDELEMENT.FIRE1] = content.Load<Texture2D>(TEXFILE_FIRE1);
				m_TexField[FIELDELEMENT.FIRE2] = content.Load<Texture2D>(TEXFILE_FIRE2);
				m_TexField[FIELDELEMENT.WATER1] = content.Load<Texture2D>(TEXFILE_WATER1);
				m_TexField[FIELDELEMENT.WATER2] = content.Load<Texture2D>(TEXFILE_WATER2);
				m_TexField[FIELDELEMENT.EARTH1] = content.Load<Texture2D>(TEXFILE_EARTH1);
				m_TexField[FIELDELEMENT.EARTH2] = content.Load<Texture2D>(TEXFILE_EARTH2);
			}
		}
		/// <summary>
		/// ロード完了したか
		/// </summary>
		public bool IsLoad()
		{
			if ( m_TexField != null ) {
				foreach ( Texture2D tex in m_TexField.Values ) {
					// Any slot still null, such as one not yet filled by Load, makes the check
					// fail.
					if ( tex == null ) return ( false );
				}
				return ( true );
			}
			return ( false );
		}
	}
}
