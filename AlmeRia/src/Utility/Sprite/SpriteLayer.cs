using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AlmeRia.Utility.Sprite {
	/// <summary>
	/// スプライトをDrawコールする単位
	/// 例えば、半透明と不透明のものを混在たせたくないときに使う
	/// </summary>
	class SpriteLayer {
		// スプライトバッチ、こいつがスプライトを描く。
		SpriteBatch m_SpriteBatch;

		// 自分にエントリされているスプライトのリスト
		List< SpriteBase > m_SpriteList;

		// スプライトの数の上限（あんまりチケックはしていないと思います）
		int m_Capacity;

		/// <summary>
		/// Draw処理のブレンドステートを設定する。
		/// </summary>
		public SpriteBlendMode BlendMode { get; set; }

		/// <summary>
		/// Draw処理のソートステートを設定する。
		/// </summary>
		public SpriteSortMode SortMode { get; set; }

		/// <summary>
		/// Draw処理をやる前後stateを保存するかを設定する。
		/// </summary>
		public SaveStateMode SaveStateMode { get; set; }

		/// <summary>
		/// スプライトをいくつまで登録できるかを設定する。
		/// </summary>
		public int Capacity {
			// Only a positive value resizes the list; zero or below leaves the list as is and
			// Entry then applies no limit.
			private get { return m_Capacity; }
			set {
				m_Capacity = value;
				if ( m_Capacity > 0 ) {
					m_SpriteList.Capacity = m_Capacity;
				}
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="device"></param>
		public SpriteLayer( GraphicsDevice device ) {
			if ( device == null ) {
				throw new ArgumentNullException( "device" );
			}

			// SpriteBatchをnew
			m_SpriteBatch = new SpriteBatch( device );

			// リストをnew
			m_SpriteList = new List< SpriteBase >();

			// These defaults apply to every Begin this layer makes, including the manual Begin
			// below.
			BlendMode = SpriteBlendMode.AlphaBlend;				// デフォルト：アルファブレンド
			SortMode = SpriteSortMode.BackToFront;				// デフォルト：奥のものから描画
			SaveStateMode = SaveStateMode.None;					// デフォルト：Stateを保持しない
			// Zero means unlimited, so Entry skips the capacity check.
			Capacity = 0;										// デフォルト：いくつでも
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~SpriteLayer() {
			// SpriteBatchを破棄
			if ( m_SpriteBatch != null ) {
				// The finalizer may run after the device is gone, so the batch is disposed here
				// only if it still exists.
				m_SpriteBatch.Dispose();
				m_SpriteBatch = null;
			}

			// リストを破棄
			m_SpriteList.Clear();
			m_SpriteList = null;
		}

		/// <summary>
		/// 指定したスプライトを登録する。
		/// </summary>
		/// <param name="spr"></param>
		public void Entry( SpriteBase spr ) {
			// すでに登録されているかチェックして
			// 登録されていたら足さない。
			if ( m_SpriteList.Contains( spr ) ) {
				// A sprite already in the list is ignored, so each sprite is drawn at most once
				// per Draw.
				return;
			}

			// 登録されてなかったら足す。
			if ( ( Capacity > 0 ) && ( ( m_SpriteList.Count + 1 ) > Capacity ) ) {
				// The check runs before Add, so with Capacity 9 the tenth distinct sprite throws
				// and the list keeps nine.
				throw new Exception( "capacity over" );
			}
			m_SpriteList.Add( spr );
		}

		/// <summary>
		/// 複数のスプライトを登録する。
		/// </summary>
		/// <param name="sprlist"></param>
		public void Entry( SpriteBase[] sprlist ) {
			// Each element goes through the single-sprite Entry, so duplicates are skipped and a
			// capacity overflow stops partway with earlier sprites already added.
			foreach ( SpriteBase spr in sprlist ) {
				Entry( spr );
			}
		}

		/// <summary>
		/// 指定したスプライトの登録を解除する。
		/// </summary>
		/// <param name="spr"></param>
		public void Leave( SpriteBase spr ) {
			// 登録されているかどうかチェックして
			// 登録されていたら解除する。
			if ( m_SpriteList.Contains( spr ) ) {
				// Contains and then Remove each scan the list; a sprite that is not registered is
				// ignored without error.
				m_SpriteList.Remove( spr );
				return;
			}
			// 登録されてなかったらなにもできないのでここで終わる。
		}

		/// <summary>
		/// 複数のスプライトの登録を解除する。
		/// </summary>
		/// <param name="sprlist"></param>
		public void Leave( SpriteBase[] sprlist ) {
			foreach ( SpriteBase spr in sprlist ) {
				Leave( spr );
			}
		}

		/// <summary>
		/// 登録済みのスプライトをすべて登録解除する。
		/// </summary>
		public void Clear() {
			m_SpriteList.Clear();
		}

		/// <summary>
		/// 登録されたすべてのスプライトを一つのバッチで描画する
		/// </summary>
		/// <param name="gametime"></param>
		public void Draw( GameTime gametime ) {
			// 描画開始
			m_SpriteBatch.Begin( BlendMode, SortMode, SaveStateMode );

			// 描画
			foreach ( SpriteBase sprite in m_SpriteList ) {
				// 表示するかどうか、そこでチェックできるように、描画する前に
				if ( sprite.Visible ) {
					// Invisible sprites stay registered; they are only skipped while drawing.
					sprite.Draw( m_SpriteBatch );
				}
			}

			// 描画終了
			m_SpriteBatch.End();
		}

		/// <summary>
		/// 描画タイミング、順序をスプライトの持たせることで、より細かく制御でき、
		/// 一つのスプライトのコールだけで描画が可能です。
		/// </summary>
		/// <param name="gametime"></param>
		/// <param name="sprite"></param>
		public void Draw( GameTime gametime, SpriteBase sprite ) {
			// 描画開始
			m_SpriteBatch.Begin( BlendMode, SortMode, SaveStateMode );

			// 表示するかどうか、そこでチェックしているので、処理がはやくなるかも
			if ( sprite.Visible ) {
				// This opens and closes its own batch, so it must not be called between Begin and
				// End.
				sprite.Draw( m_SpriteBatch );
			}

			// 描画終了
			m_SpriteBatch.End();
		}

		/// <summary>
		/// 複数のスプライトを一つのバッチで描画する
		/// 青いスプライト、赤いスプライト、緑が２かけないときなど
		/// とりあえず入っているだけ、効果のほどは・・・・スプライトの数が最大になり得ないので、限定的だと思います
		/// </summary>
		/// <param name="gametime"></param>
		/// <param name="spritelist"></param>
		public void Draw( GameTime gametime, SpriteBase[] spritelist ) {
			// 描画開始
			m_SpriteBatch.Begin( BlendMode, SortMode, SaveStateMode );

			// 描画
			foreach ( SpriteBase sprite in spritelist ) {
				// 表示するかどうか、そこでチェックできるように、描画する前に
				if ( sprite.Visible ) {
					sprite.Draw( m_SpriteBatch );
				}
			}

			// 描画終了
			m_SpriteBatch.End();
		}

		/// <summary>
		/// 遅延バッチについて
		/// begin⇒Endを自分でやるときのために用意しました。
		/// DrawCallで、ただ表示してあげるだけでは、ズレが出たりしたので、手動で用意しました。
		/// </summary>
		public void Begin() {
			// Begin and End must be called as a pair, with sprites drawn through GetBatch between
			// them; calling Draw in between would begin the batch twice.
			m_SpriteBatch.Begin( BlendMode, SortMode, SaveStateMode );
		}

		/// <summary>
		/// 複数のスプライトをかくときはベギン(バッチ)の呼び出しを遅延させることもできるので
		/// Draw以外でスプライトを描くときのために
		/// 自分で用意したので、そのアクセスです。
		/// 手前のレイヤーで描く絵が、奥に隠れたり、現象が起きるようなら、
		/// もう一つSpriteLayer作ると、スプライトの集合が別になるので
		/// 描かれる順番が制御できます。
		/// </summary>
		public SpriteBatch GetBatch() {
			return m_SpriteBatch;
		}

		/// <summary>
		/// 手動でEndする場合に呼び出す
		/// </summary>
		public void End() {
			// Closes a batch opened by Begin; calling it without a matching Begin makes
			// SpriteBatch throw.
			m_SpriteBatch.End();
		}
	}
}
