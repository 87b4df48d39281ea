using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeRia.Utility.Sprite {
	/// <summary>
	/// スプライトの基底。一つのスプライトクラスで表示物を表現するのは無軌道が生じるので、これを基底に
	/// いろいろつくる
	/// </summary>
	abstract class SpriteBase {
		/// <summary>
		/// 描画関数
		/// スプライトは、SpriteBatchにそれぞれのスプライトが描かれるので、
		/// 描画物の描かれ方の違いは抽象化できず、実装されるものによって異なる。
		/// そのため、純粋仮想関数
		/// </summary>
		/// <param name="batch"></param>
		public abstract void Draw( SpriteBatch batch );

		/// <summary>
		/// 座標を設定・取得する
		/// </summary>
		public Vector2 Pos { get; set; }

		/// <summary>
		/// スケール、拡大率を設定・取得する
		/// </summary>
		public Vector2 Scale { get; set; }

		/// <summary>
		/// 回転角度を設定・取得する
		/// </summary>
		public float Rotation { get; set; }

		/// <summary>
		/// 描画原点を設定・取得する
		/// </summary>
		public Vector2 Origin { get; set; }

		/// <summary>
		/// カラー情報、デフォルトが白指定、テクスチャそのままの色で描画してください
		/// </summary>
		public Color Color { get; set; }

		/// <summary>
		/// あるフレームのα情報
		/// 設定だけの自分で描く用
		/// </summary>
		public byte Alpha 
		{
			get
			{
				return this.Color.A;
			}
			set
			{
				// Alpha is the only channel replaced; RGB stays as it was.
				this.Color = new Color( this.Color, value );
			}
		}

		/// <summary>
		/// あるフレームのα情報
		/// 設定だけの自分で描く用、浮動小数点
		/// </summary>
		public float AlphaF
		{
			get
			{
				// Gives 0 to 1, e.g. 128 gives about 0.5.
				return this.Alpha / 255.0f;
			}
			set
			{
				// The float overload takes 0 to 1, not 0 to 255.
				this.Color = new Color( this.Color, value );
			}
		}

		/// <summary>
		/// 左右、上下反転の状態を設定・取得する
		/// </summary>
		public SpriteEffects Effects { get; set; }

		/// <summary>
		/// 描画レイヤーを設定・取得する
		/// </summary>
		public float LayerDepth { get; set; }

		/// <summary>
		/// 描画するかどうかを設定・取得する
		/// </summary>
		public bool Visible { get; set; }

		public SpriteBase() {
			// いろいろ、デフォルトの値を設定しているだけ
			this.Pos = new Vector2( 0 );
			// Scale must start at 1; a default Vector2 would be zero and draw nothing.
			this.Scale = new Vector2( 1.0f );
			this.Rotation = 0;
			this.Origin = new Vector2( 0 );
			// White leaves the texture colours unchanged.
			this.Color = Color.White;
			this.Effects = SpriteEffects.None;
			this.LayerDepth = 0.0f;
			// New sprites draw as soon as they are registered in a layer.
			this.Visible = true;
		}
	}
}
