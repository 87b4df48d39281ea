using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace AlmeRia.Utility.Sprite {
	/// <summary>
	/// テキスト描画
	/// Spriteフォントクラスは、独自の便利なフォントをもっているが、尻軽でないので
	/// Spriteで簡単に表示できるように作ってみた
	/// あと、フォントに登録されてない文字を表示しようとして落ちるのを回避してみた
	/// </summary>
	class SpriteString : SpriteBase {
		// フォント
		SpriteFont m_Font;

		/// <summary>
		/// 表示する文字列を設定・取得する
		/// </summary>
		public String String { get; set; }

		/// <summary>
		/// 文字寄せを設定・取得する
		/// </summary>
		public DRAWJUSTIFY Justify { get; set; }

		/// <summary>
		/// 文字位置情報を取得する際の引数となる
		/// </summary>
		public enum DRAWJUSTIFY {
			LEFT_JUSTIFY,
			CENTER_JUSTIFY,
			RIGHT_JUSTIFY,
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="font"></param>
		public SpriteString( SpriteFont font ) {
			m_Font = font;
			// Starts empty, never null, so CheckIllegal can read Length.
			String = "";

			this.Justify = DRAWJUSTIFY.LEFT_JUSTIFY;
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~SpriteString() {
			m_Font = null;
			String = "";
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="batch"></param>
		public override void Draw( SpriteBatch batch ) {
			// フォントにない文字が表示しようとして落ちるのを回避する
			String str = CheckIllegal( String );

			// CheckIllegal above already uses m_Font, so a null font throws there before this
			// check is reached unless the string is empty.
			if ( m_Font != null ) {
				// 文字寄せを計算する
				ResetOrigin( str );
				
				// 描く
				batch.DrawString(
					m_Font,
					str,
					this.Pos,
					this.Color,
					this.Rotation,
					this.Origin,
					this.Scale,
					this.Effects,
					this.LayerDepth
					);
			}
		}

		/// <summary>
		/// フォントにない文字をはじいてくれる
		/// </summary>
		/// <param name="arg"></param>
		/// <returns></returns>
		private String CheckIllegal( String arg ) {
			String ret = "";

			for ( int i = 0; i < arg.Length; ++i ) {
				// Characters the font lacks would make DrawString throw, so each one becomes "*";
				// the font must therefore contain "*".
				if ( !m_Font.Characters.Contains( arg[ i ] ) ) {
					ret += "*";
					continue;
				}
				ret += arg[ i ];
			}

			return ret;
		}

		/// <summary>
		/// 文字寄せの値を反映する
		/// </summary>
		/// <param name="str"></param>
		private void ResetOrigin( String str ) {
			switch ( Justify ) {
				case DRAWJUSTIFY.LEFT_JUSTIFY:
				// 左寄せ（デフォルト）
					Origin = new Vector2( 0 );
					break;

				case DRAWJUSTIFY.CENTER_JUSTIFY:
				// 中央寄せ
					Origin = m_Font.MeasureString( str ) / 2.0f;
					break;

				case DRAWJUSTIFY.RIGHT_JUSTIFY:
				// 右寄せ
					Origin = m_Font.MeasureString( str );
					break;
			}
		}
	}
}
