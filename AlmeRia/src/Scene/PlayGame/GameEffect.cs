/*
 * Runs up to eight short-lived visual effects at once from a fixed pool of value-type slots. Entry
 * starts an effect in the first free slot. Update advances each live slot by one frame and frees
 * it once its animation reports the end, and both Draw overloads render only live slots. Each slot
 * picks its plane and animation by effect type. Popups rise and fade as billboards, time-gauge
 * billboards rise, fall and fade while following the player, and element effects are flat planes
 * that grow, spin and fade. All textures come from a private ContentManager that is created in
 * Initialize and unloaded in Destroy.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using AlmeRia.Utility;
using AlmeRia.Utility.Primitive3D;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
	/// <summary>
	/// ゲームオブジェクト：エフェクト
	/// </summary>
	class GameEffect : IGameObject
	{
		//--- 定数
		private readonly int EFFECT_NUM = 8;

		//--- パート
		private struct EffectParts
		{
			private PrimitivePlane plane;
			private EFFECTTYPE type;
			private bool live;
			private Vector3 pos;
			private float scale;
			private float alpha;
			/// <summary>
			/// phase selects the current animation step and cnt counts Update calls since Init.
			/// Init resets both to 0.
			/// </summary>
			private int phase;
			private int cnt;

			/// <summary>生存フラグ</summary>
			public bool IsLive() { return ( live ); }
			/// <summary>位置を得る(Yは無視)</summary>
			public Vector2 Position() { return ( Util3D.CnvVector2(pos) ); }

			/// <summary>初期化</summary>
			public void Init( EFFECTTYPE type, Vector3 pos, GraphicsDevice grpdev, Texture2D tex )
			{
				switch ( type ) {
				case EFFECTTYPE.BIKKURI:
				case EFFECTTYPE.DAMAGE:
				case EFFECTTYPE.SUKA:
					plane = new BillBoard();
					// Popup types use a 150 by 150 billboard, and time types use a 150 by 100
					// billboard.
					plane.SizeH = plane.SizeV = 150.0f;
					plane.Alpha = 0.0f;
					plane.Initialize( grpdev, tex );
					break;
				case EFFECTTYPE.TIMEADD:
				case EFFECTTYPE.TIMESUB:
					plane = new BillBoard();
					plane.SizeH = 150.0f;
					plane.SizeV = 100.0f;
					plane.Alpha = 0.0f;
					plane.Initialize( grpdev, tex );
					break;
				case EFFECTTYPE.WOOD:
				case EFFECTTYPE.FIRE:
				case EFFECTTYPE.WATER:
				case EFFECTTYPE.EARTH:
					// Element types use a 400 by 400 plane that is not a billboard. It is oriented
					// by the World matrix that ProcElement writes.
					plane = new PrimitivePlane();
					plane.SizeH = plane.SizeV = 400.0f;
					plane.Alpha = 0.0f;
					plane.Initialize( grpdev, tex );
					break;
				default:
					throw ( new System.Exception("illegal effect type") );
				}
				this.type = type;
				this.live = true;
				this.pos = pos;
				this.scale = 1.0f;
				this.alpha = 1.0f;
				this.phase = 0;
				this.cnt = 0;
			}
			/// <summary>削除</summary>
			public void Delete()
			{
				if ( plane != null ) {
					plane.Destroy();
					plane = null;
				}
				this.live = false;
			}
			/// <summary>更新</summary>
			public bool Update( GameTime gametime, GamePlayer player )
			{
				bool end = false;
				if ( live ) {
					switch ( type ) {
					case EFFECTTYPE.BIKKURI:
					case EFFECTTYPE.DAMAGE:
					case EFFECTTYPE.SUKA:
						end = ProcPopup();
						break;
					case EFFECTTYPE.TIMEADD:
					case EFFECTTYPE.TIMESUB:
						end = ProcTimegauge(player);
						break;
					case EFFECTTYPE.WOOD:
					case EFFECTTYPE.FIRE:
					case EFFECTTYPE.WATER:
					case EFFECTTYPE.EARTH:
						end = this.ProcElement();
						break;
					}
					// The plane is updated even on the frame its animation ends. The caller then
					// calls Delete, which destroys the plane.
					plane.Update( gametime );
				}
				return ( end );
			}
			/// <summary>描画</summary>
			public void Draw( ModelCamera camera )
			{
				if ( live ) {
					switch ( type ) {
					case EFFECTTYPE.TIMEADD:
					case EFFECTTYPE.TIMESUB:
						DrawTimegauge(camera);
						break;
					}
					// For time types, the billboard position is refreshed from the camera just
					// before drawing.
					plane.Draw(camera);
				}
			}

			private bool ProcPopup()
			{
				BillBoard bil = plane as BillBoard;

				switch ( phase ) {
				case 0:
					pos.Y = 120.0f;
					phase++;
					break;
				case 1:
					// For example, cnt 1 to 8 rises 7 per frame, then the rise drops by one per
					// frame (6, 5, ...) to 0 at cnt 15, when phase 2 begins.
					int rate1 = System.Math.Min(15 - cnt, 7);
					pos.Y += rate1;
					if ( cnt >= 15 ) phase++;
					break;
				case 2:
					// Falls by 1 at cnt 16 and by 5 per frame from cnt 20 on, while alpha drops
					// 0.1 per frame. At cnt 25 it returns false without writing to the billboard,
					// which ends the effect.
					int rate2 = System.Math.Max(15 - cnt, -5);
					pos.Y += rate2;
					alpha = System.Math.Max(alpha - 0.1f, 0.0f);
					if ( cnt >= 25 ) {
						alpha = 0.0f;
						return ( false );
					}
					break;
				}
				cnt++;

				bil.Pos = pos;
				bil.Scale = scale;
				bil.Alpha = alpha;

				return ( true );
			}
			private bool ProcTimegauge( GamePlayer player )
			{
				BillBoard bil = plane as BillBoard;

				switch ( phase ) {
				case 0:
					pos.Y = 120.0f;
					// Starts partly transparent and gains 0.03 alpha per frame through phases 1
					// and 2: 0.25 reaches 0.70 by cnt 15 and 1.0 by cnt 25.
					alpha = 0.25f;
					phase++;
					break;
				case 1:
					int rate1 = System.Math.Min(15 - cnt, 6);
					pos.Y += rate1;
					alpha = System.Math.Min(alpha + 0.03f, 1.0f);
					if ( cnt >= 15 ) phase++;
					break;
				case 2:
					// Falls by 1 at cnt 16 and by 3 per frame from cnt 18 through cnt 25.
					int rate2 = System.Math.Max(15 - cnt, -3);
					pos.Y += rate2;
					alpha = System.Math.Min(alpha + 0.03f, 1.0f);
					if ( cnt >= 25 ) phase++;
					break;
				case 3:
					// Fades 0.03 per frame from cnt 26 and reaches 0 before the cnt 60 cutoff ends
					// the effect.
					alpha = System.Math.Max(alpha - 0.03f, 0.0f);
					if ( cnt >= 60 ) {
						alpha = 0.0f;
						return ( false );
					}
					break;
				}
				cnt++;

				// Follows the player every frame. The player's 2D Y maps to world Z, while the
				// rise and fall keep their own Y. The position is written to the billboard in
				// DrawTimegauge, not here.
				pos.X = player.Pos.X;
				pos.Z = player.Pos.Y;
				bil.Scale = scale;
				bil.Alpha = alpha;

				return ( true );
			}
			private void DrawTimegauge( ModelCamera camera )
			{
				BillBoard bil = plane as BillBoard;
				// Shifts the billboard along the camera's direction vector from the animated
				// position.
				bil.Pos = pos + camera.Direction;
			}
			private bool ProcElement()
			{
				switch ( phase ) {
				case 0:
					scale = 0.0f;
					phase++;
					break;
				case 1:
					scale += 0.05f;
					// Grows 0.05 per frame, so reaching full size takes about 20 frames. It is
					// then clamped to exactly 1.
					if ( scale >= 1.0f ) {
						scale = 1.0f;
						phase++;
					}
					break;
				case 2:
					// Holds at full size until cnt passes 95.
					if ( cnt > 95 ) phase++;
					break;
				case 3:
					scale += 0.05f;
					// Keeps growing while losing 0.07 alpha per frame, so alpha goes from 1 to 0
					// in about 15 frames.
					alpha -= 0.07f;
					if ( alpha <= 0.0f ) {
						alpha = 0.0f;
						return ( false );
					}
					break;
				}
				cnt++;

				Matrix translate = Matrix.CreateTranslation(pos);
				Matrix tmpscale = Matrix.CreateScale(scale);
				// The -90 degree turn about X lays the plane flat. The spin about Y is cnt/20
				// radians, which is one radian every 20 frames.
				Matrix rotate = Matrix.CreateRotationX( -MathHelper.PiOver2 ) * Matrix.CreateRotationY(cnt/20.0f);
				// Rotation and scale are applied before translation, so the spin and growth happen
				// about the plane's own center before it moves to pos.
				plane.World = rotate * tmpscale * translate;
				plane.Alpha = alpha;

				return ( true );
			}
		}
		/// <summary>
		/// Slots are mutated in place through array element access, so the struct changes persist.
		/// Copying a slot into a local and changing it would leave the pool unchanged.
		/// </summary>
		private EffectParts[] m_EffParts;

		//--- メンバ変数
		private GraphicsDevice m_GraphicsDevice;
		private GamePlayer m_Player;

		private ContentManager m_ContentManager;
		private Dictionary<EFFECTTYPE,Texture2D> m_TexList;

		/// <summary>
		/// 初期化
		/// </summary>
		public bool Initialize( GameObjectInitParam param )
		{
			this.m_GraphicsDevice = param.Game.GraphicsDevice;
			this.m_Player = param.Player;

			// A separate ContentManager lets Destroy unload just these textures without touching
			// the game's main content.
			this.m_ContentManager = new ContentManager( param.Game.Services, param.Game.Content.RootDirectory );
			this.m_TexList = new Dictionary<EFFECTTYPE,Texture2D>(9);
			this.m_TexList.Add( EFFECTTYPE.BIKKURI, this.m_ContentManager.Load<Texture2D>("Image/Effect/bikkuri") );
			this.m_TexList.Add( EFFECTTYPE.DAMAGE, this.m_ContentManager.Load<Texture2D>("Image/Effect/damage") );
			this.m_TexList.Add( EFFECTTYPE.SUKA, this.m_ContentManager.Load<Texture2D>("Image/Effect/suka") );
			this.m_TexList.Add( EFFECTTYPE.TIMEADD, this.m_ContentManager.Load<Texture2D>("Image/Effect/time_plus") );
			this.m_TexList.Add( EFFECTTYPE.TIMESUB, this.m_ContentManager.Load<Texture2D>("Image/Effect/time_minus") );
			this.m_TexList.Add( EFFECTTYPE.WOOD, this.m_ContentManager.Load<Texture2D>("Image/Effect/boot_wood") );
			this.m_TexList.Add( EFFECTTYPE.FIRE, this.m_ContentManager.Load<Texture2D>("Image/Effect/boot_fire") );
			this.m_TexList.Add( EFFECTTYPE.WATER, this.m_ContentManager.Load<Texture2D>("Image/Effect/boot_water") );
			this.m_TexList.Add( EFFECTTYPE.EARTH, this.m_ContentManager.Load<Texture2D>("Image/Effect/boot_earth") );

			this.m_EffParts = new EffectParts[EFFECT_NUM];
			for ( int i = 0; i < EFFECT_NUM; i++ ) {
				this.m_EffParts[i] = new EffectParts();
				// Delete marks each slot not live, so Entry starts with all eight slots free.
				this.m_EffParts[i].Delete();
			}
			
			return ( true );
		}
		/// <summary>
		/// 廃棄
		/// </summary>
		public void Destroy()
		{
			for ( int i = 0; i < EFFECT_NUM; i++ ) {
				this.m_EffParts[i].Delete();
			}
			this.m_EffParts = null;

			foreach ( KeyValuePair<EFFECTTYPE,Texture2D> pair in this.m_TexList ) {
				pair.Value.Dispose();
			}
			this.m_TexList.Clear();
			this.m_TexList = null;

			this.m_ContentManager.Unload();
			this.m_ContentManager.Dispose();
			this.m_ContentManager = null;
		}
		/// <summary>
		/// 更新
		/// </summary>
		public bool Update( GameTime gametime )
		{
			for ( int i = 0; i < EFFECT_NUM; i++ ) {
				if ( this.m_EffParts[i].IsLive() ) {
					if ( this.m_EffParts[i].Update( gametime, this.m_Player ) == false ) {
						// Freeing the slot here makes it available to the next Entry.
						this.m_EffParts[i].Delete();
					}
				}
			}
			return ( true );
		}
		/// <summary>
		/// 描画
		/// </summary>
		public void Draw( ModelCamera camera )
		{
			for ( int i = 0; i < EFFECT_NUM; i++ ) {
				if ( this.m_EffParts[i].IsLive() ) {
					this.m_EffParts[i].Draw(camera);
				}
			}
		}
		public void Draw( ModelCamera camera, ModelLayer layer )
		{
			for ( int i = 0; i < EFFECT_NUM; i++ ) {
				if ( this.m_EffParts[i].IsLive() ) {
					// A delegate made from a struct method boxes a copy of the slot as it is at
					// this call. The plane is a reference, so drawing through the copy still uses
					// the current plane object.
					layer.Entry( this.m_EffParts[i].Position(), this.m_EffParts[i].Draw );
				}
			}
		}
		/// <summary>
		/// エフェクトの開始
		/// </summary>
		public void Entry( EFFECTTYPE type, Vector3 pos )
		{
			for ( int i = 0; i < EFFECT_NUM; i++ ) {
				if ( this.m_EffParts[i].IsLive() == false ) {
					// The texture lookup runs before Init, so a type missing from m_TexList throws
					// there. If every slot is live, the loop ends without starting anything.
					this.m_EffParts[i].Init( type, pos, m_GraphicsDevice, m_TexList[type] );
					break;
				}
			}
		}
	}
}
