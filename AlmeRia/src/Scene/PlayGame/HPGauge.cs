/*
 * Draws a dial-style HP gauge whose needle turns with m_CurrentTime, where one full turn is
 * GAMEOVER_TIME. Each Update adds the elapsed time to m_CurrentTime, five times faster while
 * IsBoost is set. It then sets the needle angle, fades the colored layers from that angle and
 * turns the half-disc masks with it. Damage and Restore shift m_CurrentTime and make the needle
 * ease over 20 updates. LoadContent must run first, because it creates every sprite.
 */
using AlmeRia.Utility;
using AlmeRia.Utility.Sprite;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace AlmeRia.Scene.PlayGame {
	class HPGauge : DrawableGameComponent {
		#region プロパティ
		/// <summary>
		/// This is the sum of unpaused elapsed time; unlike m_CurrentTime, it ignores boost, Damage
		/// and Restore.
		/// </summary>
		public TimeSpan PlayTime { get { return m_PlayTime; } }
		#endregion

		#region フィールド
		TimeSpan m_PlayTime;
		TimeSpan m_CurrentTime;
		float m_GaugeRotate;
		readonly int GAUGELERP_TIME = 20;
		/// <summary>
		/// This counts the updates since the last Damage or Restore; while it is below
		/// GAUGELERP_TIME, CalcArrow eases the needle from m_GaugeRotate.
		/// </summary>
		int m_GaugeLerpCnt;
		#endregion

		#region リソースのフィールド
		ContentManager m_ContentManager;
		SpriteLayer m_SpriteLayer;
		Texture2D m_TexHpHUD;
		SpriteObj m_SprHpHUD;
		Texture2D m_TexArrow;
		SpriteObj m_SprArrow;
		Texture2D[] m_TexGauge;
		readonly Vector2 HPCENTER = new Vector2( 132, 180 );
		SpriteObj[] m_SprGauge;
		SpriteObj m_SprMaskL;
		SpriteObj m_SprMaskR;
		SpriteObj m_SprMaskR_Yellow;
		SpriteObj m_SprMaskR_Red;
		readonly TimeSpan GAUGE_DAMAGE = new TimeSpan( 0, 0, 30 );
		readonly TimeSpan GAUGE_RESTORE = new TimeSpan( 0, 0, 10 );
		/// <summary>
		/// This is the full turn of the needle; m_CurrentTime reaching this value is game over.
		/// </summary>
		readonly TimeSpan GAMEOVER_TIME = new TimeSpan( 0, 3, 0 ); // 3分
		readonly float DEGREE_MAX = 360;
		float m_LampTimer;
		#endregion

		public bool Stop { get; set; }
		public bool IsBoost { get; set; }

		public HPGauge( Game game ) : base( game ) {
			this.Stop = false;
			this.IsBoost = false;
		}

		protected override void LoadContent() {
			m_PlayTime = new TimeSpan();
			m_CurrentTime = new TimeSpan();
			m_GaugeRotate = 0;
			m_GaugeLerpCnt = GAUGELERP_TIME;

			// A private ContentManager lets UnloadContent unload these textures without touching
			// Game.Content.
			m_ContentManager = new ContentManager( Game.Services, Game.Content.RootDirectory );
			
			m_TexHpHUD = m_ContentManager.Load< Texture2D >( "Image/Game/hp_gauge" );
			m_TexArrow = m_ContentManager.Load< Texture2D >( "Image/Game/hp_hari" );

			m_TexGauge = new Texture2D[ 4 ];
			m_TexGauge[ 0 ] = m_ContentManager.Load< Texture2D >( "Image/Game/hp_color_green" );
			m_TexGauge[ 1 ] = m_ContentManager.Load< Texture2D >( "Image/Game/hp_color_yellow" );
			m_TexGauge[ 2 ] = m_ContentManager.Load< Texture2D >( "Image/Game/hp_color_red" );
			m_TexGauge[ 3 ] = m_ContentManager.Load< Texture2D >( "Image/Game/hp_color_mask" );

			m_SprHpHUD = new SpriteObj( m_TexHpHUD );
			m_SprHpHUD.LayerDepth = 0.01f;
			m_SprHpHUD.Pos = HPCENTER;
			m_SprHpHUD.Pos -= new Vector2( 0, 27 );

			m_SprArrow = new SpriteObj( m_TexArrow );
			m_SprArrow.LayerDepth = 0;
			m_SprArrow.Pos = HPCENTER;
			m_SprArrow.Origin = new Vector2( 24, 84 );

			m_SprGauge = new SpriteObj[ 3 ];
			for ( int i = 0; i < 3; i++ ) {
				m_SprGauge[ i ] = new SpriteObj( m_TexGauge[ i ] );
				// The depths are 0.7, 0.6 and 0.5, so under the layer's default BackToFront sort
				// red covers yellow, which covers green.
				m_SprGauge[ i ].LayerDepth = 0.7f - i / 10.0f;
				m_SprGauge[ i ].Pos = HPCENTER;
				m_SprGauge[ i ].Alpha = 0;
				m_SprGauge[ i ].Scale = new Vector2( 1.1f, 1.1f );
			}
			m_SprGauge[ 0 ].Alpha = 255;

			m_SprMaskL = new SpriteObj( m_TexGauge[ 3 ] );
			// This is the left half of the mask texture with its origin on the right edge, so it
			// turns about the dial center; the right-half sprites mirror this with their origin on
			// the left edge.
			m_SprMaskL.SrcRect = new Rectangle( 0, 0, m_TexGauge[ 3 ].Width / 2, m_TexGauge[ 3 ].Height );
			m_SprMaskL.Origin = new Vector2( m_TexGauge[ 3 ].Width / 2, m_TexGauge[ 3 ].Height / 2 );
			m_SprMaskL.Pos = HPCENTER;
			m_SprMaskL.LayerDepth = 0.4f;

			m_SprMaskR = new SpriteObj( m_TexGauge[ 3 ] );
			m_SprMaskR.SrcRect = new Rectangle( m_TexGauge[ 3 ].Width / 2, 0, m_TexGauge[ 3 ].Width / 2, m_TexGauge[ 3 ].Height );
			m_SprMaskR.Origin = new Vector2( 0, m_TexGauge[ 3 ].Height / 2 );
			m_SprMaskR.Pos = HPCENTER;
			m_SprMaskR.LayerDepth = 0.1f;

			m_SprMaskR_Yellow = new SpriteObj( m_TexGauge[ 1 ] );
			m_SprMaskR_Yellow.SrcRect = new Rectangle( m_TexGauge[ 1 ].Width / 2, 0, m_TexGauge[ 1 ].Width / 2, m_TexGauge[ 1 ].Height );
			m_SprMaskR_Yellow.Origin = new Vector2( 0, m_TexGauge[ 1 ].Height / 2 );
			m_SprMaskR_Yellow.Pos = HPCENTER;
			m_SprMaskR_Yellow.LayerDepth = 0.3f;
			m_SprMaskR_Yellow.Alpha = 0;

			m_SprMaskR_Red = new SpriteObj( m_TexGauge[ 2 ] );
			m_SprMaskR_Red.SrcRect = new Rectangle( m_TexGauge[ 2 ].Width / 2, 0, m_TexGauge[ 2 ].Width / 2, m_TexGauge[ 2 ].Height );
			m_SprMaskR_Red.Origin = new Vector2( 0, m_TexGauge[ 2 ].Height / 2 );
			m_SprMaskR_Red.Pos = HPCENTER;
			m_SprMaskR_Red.LayerDepth = 0.2f;
			m_SprMaskR_Red.Alpha = 0;

			m_SpriteLayer = new SpriteLayer( Game.GraphicsDevice );
			// Nine matches the sprites entered below (HUD, needle, three gauges and four masks);
			// one more Entry would throw.
			m_SpriteLayer.Capacity = 9;
			m_SpriteLayer.Entry( m_SprHpHUD );
			m_SpriteLayer.Entry( m_SprArrow );
			m_SpriteLayer.Entry( m_SprGauge );
			m_SpriteLayer.Entry( m_SprMaskL );
			m_SpriteLayer.Entry( m_SprMaskR );
			m_SpriteLayer.Entry( m_SprMaskR_Yellow );
			m_SpriteLayer.Entry( m_SprMaskR_Red );

			m_LampTimer = 0;

			base.LoadContent();
		}

		protected override void UnloadContent() {
			m_SpriteLayer.Clear();
			m_SprHpHUD = null;
			m_SprArrow = null;
			if ( m_SprGauge != null ) {
				for ( int i = 0; i < 3; i++ ) {
					m_SprGauge[ i ] = null;
				}
				m_SprGauge = null;
			}
			m_SprMaskL = null;
			m_SprMaskR = null;
			m_SprMaskR_Yellow = null;
			m_SprMaskR_Red = null;

			if ( m_TexHpHUD != null ) {
				m_TexHpHUD.Dispose();
				m_TexHpHUD = null;
			}
			if ( m_TexArrow != null ) {
				m_TexArrow.Dispose();
				m_TexArrow = null;
			}
			if ( m_TexGauge != null ) {
				for ( int i = 0; i < m_TexGauge.Length; i++ ) {
					m_TexGauge[ i ].Dispose();
					m_TexGauge[ i ] = null;
				}
				m_TexGauge = null;
			}
			if ( m_ContentManager != null ) {
				m_ContentManager.Unload();
				m_ContentManager.Dispose();
				m_ContentManager = null;
			}

			base.UnloadContent();
		}

		public override void Update( GameTime gametime ) {
			// While the Guide overlay is shown, or Stop is set, neither timer advances.
			if ( Microsoft.Xna.Framework.GamerServices.Guide.IsVisible ) {
				return;
			}
			if ( Stop ) {
				return;
			}

			m_PlayTime += gametime.ElapsedGameTime;

			// Boost moves the needle five times faster: a 16 ms frame adds 80 ms to m_CurrentTime
			// but only 16 ms to m_PlayTime.
			if ( IsBoost ) {
				// 5倍速進める
				TimeSpan boostSpan = new TimeSpan( ( long )( gametime.ElapsedGameTime.Ticks * 5.0f ) );
				m_CurrentTime += boostSpan;
			} else {
				m_CurrentTime += gametime.ElapsedGameTime;
			}

			// The order matters: CalcGaugeColor reads the rotation that CalcArrow sets, and
			// CalcGaugeMask copies the colors that CalcGaugeColor sets.
			CalcArrow();
			CalcGaugeColor();
			CalcGaugeMask();

			base.Update( gametime );
		}

		public override void Draw( GameTime gametime ) {
			m_SpriteLayer.Draw( gametime );

			base.Draw( gametime );
		}

		void CalcArrow() {
			float rotation;
			// This is the fraction of a full turn; for example, 90 s of 180 s gives 0.5 and an
			// angle of π.
			float presentage = ( float )( m_CurrentTime.TotalMilliseconds / GAMEOVER_TIME.TotalMilliseconds );
			presentage = MathHelper.Clamp( presentage, 0, 1 );
			rotation = MathHelper.Lerp( 0, MathHelper.TwoPi, presentage );
			// After Damage or Restore, the needle blends from the saved angle with t = 0, 0.05, …
			// 0.95, and then it follows the target directly.
			if ( m_GaugeLerpCnt < GAUGELERP_TIME ) {
				float t = ( float )m_GaugeLerpCnt / ( float )GAUGELERP_TIME;
				t = MathHelper.Clamp( t, 0, 1 );
				rotation = MathHelper.Lerp( m_GaugeRotate, rotation, t );
				++m_GaugeLerpCnt;
			}
			m_SprArrow.Rotation = rotation;
		}

		void CalcGaugeColor() {
			// ゲージ色つけたり消したり計算
			float arrow_presentage = ( m_SprArrow.Rotation / MathHelper.TwoPi );
			arrow_presentage = MathHelper.Clamp( arrow_presentage, 0, 1 );
			m_SprGauge[ 0 ].Alpha = 255;

			float presentage;
			// Yellow fades in over the first 30% of the dial; at 15% its alpha is 127.
			presentage = ( arrow_presentage / 0.3f );
			presentage = MathHelper.Clamp( presentage, 0, 1 );
			m_SprGauge[ 1 ].Alpha = ( byte )MathHelper.Lerp( 0, 255, presentage );

			// ゲージ色つけたり消したり計算終わり

			// ランプの処理
			presentage = ( ( arrow_presentage - 0.3f ) / 0.5f );
			// Red fades in between 30% and 80%; at 55% the ratio is 0.5, which gives an alpha of
			// 127.
			presentage = MathHelper.Clamp( presentage, 0, 1 );

			float sin;
			// Past 80%, the lamp phase grows by max(spd/5, 0.02) per update, which is 0.04 at a
			// full dial; the alarm sounds each time the phase passes π.
			if ( presentage >= 1 ) {
				// ゲージがたまれば目覚める
				float spd = arrow_presentage - 0.8f;
				m_LampTimer += Math.Max( spd / 5.0f, 0.02f );
				if ( m_LampTimer > MathHelper.Pi ) {
					// アラームのSE鳴らす
					AudioUtil.PlayAudio( AUDIOLABEL.SE_ALARM );
				}
				m_LampTimer %= MathHelper.Pi;
			} else {
				// ある一定の値まではがんばる
				if ( m_LampTimer > 0 ) {
					// Below 80%, a blink already under way runs on to π and then rests at 0.
					m_LampTimer += 0.02f;
					if ( m_LampTimer > MathHelper.Pi )
						m_LampTimer = 0;
				}
			}
			// |cos| gives full brightness at phases 0 and π and black at π/2, so the red layer
			// dims and returns once per cycle.
			sin = ( float )Math.Cos( m_LampTimer );
			sin = Math.Abs( sin );
			byte alpha;
			byte att;
			alpha = ( byte )MathHelper.Lerp( 0, 255, presentage );
			att = ( byte )MathHelper.Lerp( 0, 255, sin );

			m_SprGauge[ 2 ].Color = new Color( att, att, att, alpha );
		}

		void CalcGaugeMask() {
			float arrow_presentage = ( m_SprArrow.Rotation / MathHelper.TwoPi );
			arrow_presentage = MathHelper.Clamp( arrow_presentage, 0, 1 );
			// The right-half overlays copy the yellow alpha and the red color so they match the
			// full layers beneath.
			m_SprMaskR_Yellow.Alpha = m_SprGauge[ 1 ].Alpha;
			m_SprMaskR_Red.Color = m_SprGauge[ 2 ].Color;

			// Below half, the right mask turns with the needle and the left mask stays at 0. From
			// half on, the right mask hides and the left mask turns with the needle minus π.
			if ( arrow_presentage < 0.5f ) {
				m_SprMaskR.Visible = true;
				m_SprMaskR.Rotation = m_SprArrow.Rotation;
			} else {
				m_SprMaskR.Visible = false;
			}
			// Clamping makes this exactly 1 once the needle reaches 2π, and both masks are then
			// hidden.
			if ( arrow_presentage == 1 ) {
				// 100％状態、消しときます
				m_SprMaskL.Visible = false;
				return;
			} else if ( arrow_presentage >= 0.5f ) {
				// 半分以上状態
				m_SprMaskL.Visible = true;
				m_SprMaskL.Rotation = m_SprArrow.Rotation - MathHelper.Pi;
			} else {
				// 半分以下状態
				m_SprMaskL.Visible = true;
				m_SprMaskL.Rotation = 0;
			}
		}

		void CalcRestore( ref TimeSpan value ) {
			m_CurrentTime -= value;

			// Saving the drawn angle and zeroing the counter makes CalcArrow ease from here to the
			// new target.
			m_GaugeRotate = m_SprArrow.Rotation;
			m_GaugeLerpCnt = 0;

			if ( m_CurrentTime.Ticks < 0 ) {
				m_CurrentTime = TimeSpan.Zero;
			}
		}

		void CalcDamage( ref TimeSpan value ) {
			m_CurrentTime += value;

			m_GaugeRotate = m_SprArrow.Rotation;
			m_GaugeLerpCnt = 0;

			// The value is capped so that a large hit ends exactly at game over instead of past a
			// full turn.
			if ( m_CurrentTime > GAMEOVER_TIME ) {
				m_CurrentTime = GAMEOVER_TIME;
			}
		}

		TimeSpan CalcTimeByDegree( float degree ) {
			// 360 degrees equals GAMEOVER_TIME, so 90 degrees gives 45 s.
			float t = degree / DEGREE_MAX;
			return new TimeSpan( ( long )( GAMEOVER_TIME.Ticks * t ) );
		}

		public void Restore( TimeSpan value ) {
			CalcRestore( ref value );
		}

		public void Damage( TimeSpan value ) {
			CalcDamage( ref value );
		}

		public void Restore( float degree ) {
			TimeSpan span = this.CalcTimeByDegree( degree );
			CalcRestore( ref span );
		}

		public void Damage( float degree ) {
			TimeSpan span = this.CalcTimeByDegree( degree );
			CalcDamage( ref span );
		}

		public bool IsGameOver() {
			return m_CurrentTime >= GAMEOVER_TIME;
		}
	}
}
