using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeRia.Utility.Sprite {
	/// <summary>
	/// いわゆる画像表示
	/// </summary>
	class SpriteObj : SpriteBase {
		// テクスチャ
		Texture2D m_Texture;

		/// <summary>
		/// テクスチャリソースのなかで描画する領域を設定・取得する。
		/// </summary>
		public Rectangle SrcRect { get; set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="tex"></param>
		public SpriteObj( Texture2D tex ) {
			ResetResource( tex );
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~SpriteObj() {
			m_Texture = null;
		}

		/// <summary>
		/// テクスチャ差し替え
		/// </summary>
		/// <param name="res"></param>
		public void ResetResource( Texture2D res ) {
			m_Texture = res;

			// 新しいテクスチャのサイズにSrcを作り直し
			this.SrcRect = new Rectangle();
			SetTexSrc();
		}

		/// <summary>
		/// テクスチャ差し替えの後に呼んでくだされ
		/// </summary>
		private void SetTexSrc() {
			if ( m_Texture != null ) {
				this.SrcRect = new Rectangle( 0, 0, m_Texture.Width, m_Texture.Height );

				// OriginはSrcのサイズから求める
				Origin = new Vector2( m_Texture.Width / 2, m_Texture.Height / 2 );
			}
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="batch"></param>
		public override void Draw( SpriteBatch batch ) {
			// With a null texture the sprite draws nothing instead of throwing.
			if ( m_Texture != null ) {
				batch.Draw(
					this.m_Texture,
					this.Pos,
					this.SrcRect,
					this.Color,
					this.Rotation,
					this.Origin,
					this.Scale,
					this.Effects,
					this.LayerDepth
					);
			}
		}
	}
}
