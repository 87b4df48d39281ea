/*
 * Runs an interactive viewer for checking 3D assets. Initialize loads seven animated characters, a
 * field panel and one field object through a content manager owned by the scene. Each Update
 * passes gamepad input to ProcGamePad, then moves the camera and updates every model. The right
 * trigger cycles an edit mode that decides what the shoulder buttons, face buttons and left stick
 * change: the visible character, the object type, element and scale, or the field element texture.
 * The d-pad toggles bit flags that MainDraw checks to skip the field, objects or characters, and
 * the right stick orbits the camera around a fixed focus point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Hound.Scene;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Manager;
using AlmeRia.Utility.Sprite;
using AlmeRia.Utility.Primitive3D;
using AlmeRia.Utility.Model3D;
using AlmeRia.Scene.PlayGame;

namespace AlmeRia.Scene.ModelCheck
{
	/// <summary>
	/// Βf
	/// </summary>
	internal class ModelCheckScene : Hound.Scene.Scene
	{
		//	定数
		private readonly int GAMEENEMYMAX	= 8;
		/// <summary>
		/// Field object capacity; together with GAMEENEMYMAX above, it sizes the model layer in
		/// Initialize as 1 + 8 + 256 = 265 entries.
		/// </summary>
		private readonly int FIELDOBJECTMAX	= 256;
		//	Jˍ
		private readonly float CAMERAPOSLENGTH	= 700.0f;
		/// <summary>
		/// CAMERAPOSLENGTH is the horizontal radius of the camera orbit used by ProcCamera; this
		/// value is only the starting height, which the right stick later moves within 100 to 800.
		/// </summary>
		private readonly float CAMERAPOSHEIGHT	= 500.0f;
		//	モード
		private enum MODE : int
		{
			/// <summary>
			/// Declaration order matches the right-trigger cycle, and the member name is printed on
			/// screen through ToString.
			/// </summary>
			CHARA	= 0,
			OBJECT,
			FIELD,
		};
		//	[V[Obv挊
		private enum MOTION : int
		{
			/// <summary>
			/// Only the names matter: ToString turns them into animation keys such as "WAIT", and
			/// each character registers just a subset of them.
			/// </summary>
			WAIT	= 0,
			IDLE,
			WALK,
			RUN,
			TRAP,
			ATTACK,
			DAMAGE,
			DIE,
			//
			MAX
		};
		//	\[\
		private enum DISP : int
		{
			/// <summary>
			/// Each member is a separate bit, so the flags combine with | and toggle one at a time
			/// with ^ in ProcGamePad.
			/// </summary>
			CHARA	= 0x01,
			OBJECT	= 0x02,
			FIELD	= 0x04
		};

		private FadeComponent	m_Fade;
		private ContentManager	m_ContentManager;
		/// <summary>
		/// The pad monitor and fade are added to Components in Initialize, and Dispose removes them
		/// before disposing them.
		/// </summary>
		private PadMonitor		m_PadMonitor;
		private GameObjectInitParam	m_GmObjInitPrm;
		/// <summary>
		/// Orbit centre for ProcCamera; the camera looks at its X and Z at height zero.
		/// </summary>
		private Vector3			m_Focus;
		private ModelCamera		m_Camera;
		/// <summary>
		/// Camera height and orbit angle in radians, changed only by the right stick and turned
		/// into a camera position by ProcCamera.
		/// </summary>
		private float			m_CamPosY;
		private float			m_CamRotY;

		/// <summary>
		/// The scene starts in object mode, so the first right-trigger press moves to FIELD.
		/// </summary>
		private MODE		m_ChangeMode = MODE.OBJECT;
		private List<CheckChara>		m_CharaWork;
		private CheckField		m_Field;
		private FieldObject		m_FieldObject;
		/// <summary>
		/// All three layers are shown at start, value 7.
		/// </summary>
		private DISP		m_DispState = DISP.CHARA | DISP.OBJECT | DISP.FIELD;

		private PrimitiveSphere	m_Sphere;
		private ModelLayer		m_ModelLayer;

		private Hound.Scene.Scene	m_NextScene;

		private SpriteFont			m_Font;
		private SpriteString		m_SprText;
		/// <summary>
		/// Second text line below the mode name; it shows the object scale divided by 3 in object
		/// mode and is emptied in the other modes.
		/// </summary>
		private SpriteString		m_SprScale;
		private SpriteLayer			m_Layer;

		/// <summary>
		/// Must match the single visible character; it starts at 0, the index Initialize leaves
		/// visible.
		/// </summary>
		private int					m_MdlIdx;
		/// <summary>
		/// Element and type index of the field object shown; a change to either rebuilds the object
		/// through SetFieldObject.
		/// </summary>
		private ELEMENT				m_ObjElm;
		private int					m_ObjIdx;
		/// <summary>
		/// Index into m_FldElmTypeList; it starts at 0, the NONE entry, which matches the texture
		/// set on the panel in Initialize.
		/// </summary>
		private int					m_FldIdx;
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="manager">VÇ҃NX</param>
		public ModelCheckScene( SceneManager manager ) : base( manager )
		{
			/* NOP */
		}

		/// <summary>
		/// 初期
		/// </summary>
		#region Method:protected override void Initialize()
		protected override void Initialize()
		{
			//	各クラスの初期
			m_ContentManager = new ContentManager( Game.Services, Game.Content.RootDirectory );

			// The first player's pad index decides which controller the monitor reads, so
			// PlayerManager must already be registered as a service with at least one player
			// entry.
			PlayerManager	plmng;
			plmng = Game.Services.GetService( typeof( PlayerManager ) ) as PlayerManager;
			m_PadMonitor = new PadMonitor( Game, plmng.PlayerInfo[0].Index );
			m_Fade = new FadeComponent( Game, FadeType.FadeIn );

			// Both text sprites, 30 pixels apart, go into one sprite layer that MainDraw draws
			// after all models.
			m_Layer = new SpriteLayer( Game.GraphicsDevice );
			m_Font = m_ContentManager.Load<SpriteFont>( "Font/checkmodel" );
			m_SprText = new SpriteString( m_Font );
			m_SprText.Pos = new Vector2( 100.0f, 100.0f );
			m_SprScale = new SpriteString( m_Font );
			m_SprScale.Pos = new Vector2( 100.0f, 130.0f );

			m_Layer.Entry( m_SprText );
			m_Layer.Entry( m_SprScale );
			//	Q[Ip[^
			m_GmObjInitPrm = new GameObjectInitParam();
			//	Jn
			m_Camera = new ModelCamera();
			//	キャラクター
			m_CharaWork = new List<CheckChara>();
			//	フィールド
			m_Field = new CheckField();
			//	フィールドオブジェクト
			m_FieldObject = new FieldObject();

			m_Sphere = new PrimitiveSphere();

			//	pXgeBouh
			m_Camera.Initialize( (int)GameMain.ScreenWidth, (int)GameMain.ScreenHeight );
			// With the focus at the origin and an angle of zero, the first camera position is (0,
			// 500, 700), looking at (0, 0, 0).
			m_Focus = Vector3.Zero;
			m_CamPosY = CAMERAPOSHEIGHT;
			m_CamRotY = 0.0f;
			//	Q[IuWFN^ú
			m_GmObjInitPrm.SetParam(
					Game, m_ContentManager, null, null,
					null, null, null, null );
			//	LN^[Ì
			m_CharaWork.Add( new CheckChara() );
			// Every character shares one init parameter built with the game and the scene's
			// content manager, so their loads are unloaded with it in Dispose.
			m_CharaWork[0].Initialize( m_GmObjInitPrm );
			m_CharaWork[0].AnimModel.Initialize( m_ContentManager.Load<Model>( "Model/Chara/player/player_body" ) );
			// Animations are keyed by the MOTION name string, so SetAnimation must use the same
			// ToString form; index 0 registers all eight motions.
			m_CharaWork[0].AnimModel.EntryAnimation( MOTION.WAIT.ToString(), m_ContentManager.Load<Model>( "Model/Chara/player/player_stay" ) );
			m_CharaWork[0].AnimModel.EntryAnimation( MOTION.IDLE.ToString(), m_ContentManager.Load<Model>( "Model/Chara/player/player_stay_l" ) );
			m_CharaWork[0].AnimModel.EntryAnimation( MOTION.WALK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/player/player_walk" ) );
			m_CharaWork[0].AnimModel.EntryAnimation( MOTION.RUN.ToString(), m_ContentManager.Load<Model>( "Model/Chara/player/player_run" ) );
			m_CharaWork[0].AnimModel.EntryAnimation( MOTION.TRAP.ToString(), m_ContentManager.Load<Model>( "Model/Chara/player/player_trap" ) );
			m_CharaWork[0].AnimModel.EntryAnimation( MOTION.ATTACK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/player/player_attack" ) );
			m_CharaWork[0].AnimModel.EntryAnimation( MOTION.DAMAGE.ToString(), m_ContentManager.Load<Model>( "Model/Chara/player/player_damage" ) );
			m_CharaWork[0].AnimModel.EntryAnimation( MOTION.DIE.ToString(), m_ContentManager.Load<Model>( "Model/Chara/player/player_die" ) );
			// Starts on WAIT, which every character registers.
			m_CharaWork[0].AnimModel.SetAnimation( MOTION.WAIT.ToString() );

			// Pos is 2D and is also passed to the model layer with this character's draw entry in
			// MainDraw.
			m_CharaWork[0].Pos = Vector2.Zero;
			//	フィールドの初期
			m_Field.Initialize( m_GmObjInitPrm );
			//	pl±±å¥
			m_Field.PanelModel.Initialize( m_ContentManager.Load<Model>( "Model/Field/panel_siro_1" ) );
			m_Field.PanelModel.InitEffect( m_ContentManager, Game.GraphicsDevice );
			// The panel starts on the NONE texture, the same entry that m_FldIdx 0 selects, so the
			// shown texture and the index agree before any change.
			m_Field.PanelModel.InitCurrentTexture( m_Field.TexField[ FIELDELEMENT.NONE ] );
			m_FieldObject.Initialize( m_GmObjInitPrm );
			m_FieldObject.SetCapacity( FIELDOBJECTMAX );

			// Places the type at m_ObjIdx 0 with the starting element at the 2D origin, so object
			// mode has something to show from the first frame.
			SetFieldObject();

			m_Sphere.Radius = 1.0f;
			m_Sphere.Alpha = 0.5f;
			m_Sphere.Color = Color.Purple;
			m_Sphere.Initialize( Game.GraphicsDevice );

			//AD
			m_CharaWork.Add( new CheckChara() );
			m_CharaWork[1].Initialize( m_GmObjInitPrm );
			m_CharaWork[1].AnimModel.Initialize( m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_body" ) );
			// Indices 1 and 2 register only WAIT, WALK, RUN, ATTACK and DAMAGE.
			m_CharaWork[1].AnimModel.EntryAnimation( MOTION.WAIT.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_wait" ) );
			m_CharaWork[1].AnimModel.EntryAnimation( MOTION.WALK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_walk" ) );
			m_CharaWork[1].AnimModel.EntryAnimation( MOTION.RUN.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_run" ) );
			m_CharaWork[1].AnimModel.EntryAnimation( MOTION.ATTACK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_attack" ) );
			m_CharaWork[1].AnimModel.EntryAnimation( MOTION.DAMAGE.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_damage" ) );
			m_CharaWork[1].AnimModel.SetAnimation( MOTION.WAIT.ToString() );

			m_CharaWork.Add( new CheckChara() );
			m_CharaWork[2].Initialize( m_GmObjInitPrm );
			m_CharaWork[2].AnimModel.Initialize( m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_body" ) );
			m_CharaWork[2].AnimModel.EntryAnimation( MOTION.WAIT.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_wait" ) );
			m_CharaWork[2].AnimModel.EntryAnimation( MOTION.WALK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_walk" ) );
			m_CharaWork[2].AnimModel.EntryAnimation( MOTION.RUN.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_run" ) );
			m_CharaWork[2].AnimModel.EntryAnimation( MOTION.ATTACK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_attack" ) );
			m_CharaWork[2].AnimModel.EntryAnimation( MOTION.DAMAGE.ToString(), m_ContentManager.Load<Model>( "Model/Chara/sufia/sufia_damage" ) );
			m_CharaWork[2].AnimModel.SetAnimation( MOTION.WAIT.ToString() );
			// Uniform scale of 1.5 * 1.5 = 2.25, with a collision radius of 1.5 * 45 = 67.5 set
			// beside it; indices 4 and 6 use the same pair.
			m_CharaWork[2].AnimModel.Scale = new Vector3( 1.5f ) * 1.5f;
			//Fø­èø¯ÌåÌT¬Tüª»lÉÈé
			m_CharaWork[2].Collision.Radius = 1.5f * 45.0f;

			//e
			m_CharaWork.Add( new CheckChara() );
			m_CharaWork[3].Initialize( m_GmObjInitPrm );
			m_CharaWork[3].AnimModel.Initialize( m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_body" ) );
			m_CharaWork[3].AnimModel.EntryAnimation( MOTION.WAIT.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_wait" ) );
			m_CharaWork[3].AnimModel.EntryAnimation( MOTION.WALK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_walk" ) );
			m_CharaWork[3].AnimModel.EntryAnimation( MOTION.RUN.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_run" ) );
			m_CharaWork[3].AnimModel.EntryAnimation( MOTION.ATTACK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_attack" ) );
			m_CharaWork[3].AnimModel.EntryAnimation( MOTION.DAMAGE.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_damage" ) );
			m_CharaWork[3].AnimModel.SetAnimation( MOTION.WAIT.ToString() );

			m_CharaWork.Add( new CheckChara() );
			m_CharaWork[4].Initialize( m_GmObjInitPrm );
			m_CharaWork[4].AnimModel.Initialize( m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_body" ) );
			m_CharaWork[4].AnimModel.EntryAnimation( MOTION.WAIT.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_wait" ) );
			m_CharaWork[4].AnimModel.EntryAnimation( MOTION.WALK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_walk" ) );
			m_CharaWork[4].AnimModel.EntryAnimation( MOTION.RUN.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_run" ) );
			m_CharaWork[4].AnimModel.EntryAnimation( MOTION.ATTACK.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_attack" ) );
			m_CharaWork[4].AnimModel.EntryAnimation( MOTION.DAMAGE.ToString(), m_ContentManager.Load<Model>( "Model/Chara/tetora/tetora_damage" ) );
			m_CharaWork[4].AnimModel.SetAnimation( MOTION.WAIT.ToString() );
			m_CharaWork[4].AnimModel.Scale = new Vector3( 1.5f ) * 1.5f;
			m_CharaWork[4].Collision.Radius = 1.5f * 45.0f;

			//~TA
			m_CharaWork.Add( new CheckChara() );
			m_CharaWork[5].Initialize( m_GmObjInitPrm );
			m_CharaWork[5].AnimModel.Initialize( m_ContentManager.Load<Model>( "Model/Chara/misumi/misumi_body" ) );
			// Indices 5 and 6 register only WAIT, RUN and DAMAGE.
			m_CharaWork[5].AnimModel.EntryAnimation( MOTION.WAIT.ToString(), m_ContentManager.Load<Model>( "Model/Chara/misumi/misumi_wait" ) );
			m_CharaWork[5].AnimModel.EntryAnimation( MOTION.RUN.ToString(), m_ContentManager.Load<Model>( "Model/Chara/misumi/misumi_run" ) );
			m_CharaWork[5].AnimModel.EntryAnimation( MOTION.DAMAGE.ToString(), m_ContentManager.Load<Model>( "Model/Chara/misumi/misumi_damage" ) );
			m_CharaWork[5].AnimModel.SetAnimation( MOTION.WAIT.ToString() );

			m_CharaWork.Add( new CheckChara() );
			m_CharaWork[6].Initialize( m_GmObjInitPrm );
			m_CharaWork[6].AnimModel.Initialize( m_ContentManager.Load<Model>( "Model/Chara/misumi/misumi_body" ) );
			m_CharaWork[6].AnimModel.EntryAnimation( MOTION.WAIT.ToString(), m_ContentManager.Load<Model>( "Model/Chara/misumi/misumi_wait" ) );
			m_CharaWork[6].AnimModel.EntryAnimation( MOTION.RUN.ToString(), m_ContentManager.Load<Model>( "Model/Chara/misumi/misumi_run" ) );
			m_CharaWork[6].AnimModel.EntryAnimation( MOTION.DAMAGE.ToString(), m_ContentManager.Load<Model>( "Model/Chara/misumi/misumi_damage" ) );
			m_CharaWork[6].AnimModel.SetAnimation( MOTION.WAIT.ToString() );
			m_CharaWork[6].AnimModel.Scale = new Vector3( 1.5f ) * 1.5f;
			m_CharaWork[6].Collision.Radius = 1.5f * 45.0f;

			//	ÂÌ«t[ÆÉ\¦
			for( int i = 0; i < m_CharaWork.Count; i++ ) {
				// Every character is hidden, then index 0 is shown to match m_MdlIdx's starting
				// value; after that ProcGamePad keeps exactly one visible.
				m_CharaWork[i].AnimModel.Visible = false;
            }
			m_CharaWork[0].AnimModel.Visible = true;

			//	モデルの初期
			m_ModelLayer = new ModelLayer( 1 + GAMEENEMYMAX + FIELDOBJECTMAX );
			//	コンポーネント追加
			Components.Add( m_PadMonitor );
			// After the components are registered, ProcCamera runs once because Update skips
			// MainProc, and so ProcCamera, during the fade, while Draw still runs and needs a
			// placed camera.
			Components.Add( m_Fade );
			//	Jn
			ProcCamera();
		}
		#endregion

		#region Method:protected override void Dispose()
		/// <summary>
		/// Removes each component from the scene before disposing it and clears the field, so a
		/// repeated call skips it. Unload releases the assets loaded through m_ContentManager,
		/// including the font and all models.
		/// </summary>
		protected override void Dispose()
		{
			if( m_Fade != null ) {
				Components.Remove( m_Fade );
				m_Fade.Dispose();
				m_Fade = null;
			}
			if( m_PadMonitor != null ) {
				Components.Remove( m_PadMonitor );
				m_PadMonitor.Dispose();
				m_PadMonitor = null;
			}
			//	g¢IIè
			if( m_ContentManager != null ) {
				m_ContentManager.Unload();
				m_ContentManager.Dispose();
				m_ContentManager = null;
			}
		}
		#endregion

		#region Method:protected override void Update( GameTime gametime )
		/// <summary>
		/// Xbv
		/// </summary>
		protected override void Update( GameTime gametime )
		{
			// Input and updates pause while the system guide is open.
			if( Guide.IsVisible ) {
				return;
			}
			// No scene logic runs while the fade is active.
			if( m_Fade.IsFade ) {
				return;
			}
			// Once IsEffect is set, the only remaining work is the hand-over to m_NextScene when
			// one is set; MainProc is skipped either way.
			if( m_Fade.IsEffect ) {
				if( m_NextScene != null ) {
					SceneManager.ChangeScene( m_NextScene );
				}
				return;
			}
			//	îñ¤fpûûÌõ
			MainProc( gametime );
		}
		#endregion

		#region Method:protected override void Draw( GameTime gametime )
		/// <summary>
		/// Unlike Update, Draw is not gated, so the scene keeps rendering during fades and while
		/// the guide is open.
		/// </summary>
		protected override void Draw( GameTime gametime )
		{
			//	æ
			MainDraw( gametime );
		}
		#endregion

		/// <summary>
		/// メインプロセス
		/// </summary>
		#region Method:private void MainProc( GameTime gametime )
		private void MainProc( GameTime gametime )
		{
			//	ÎÊ
			ProcGamePad();
			//	Jn§
			ProcCamera();

			//	フィールド
			m_Field.Update( gametime );

			//	フィールドオブジェクト
			m_FieldObject.Update( gametime );
			//	キャラクター
			for( int i = 0; i < m_CharaWork.Count; i++ ) {
				// Runs after ProcGamePad and ProcCamera, so this frame's input is applied first.
				// Every character is updated, including hidden ones.
				m_CharaWork[i].Update( gametime );
			}
		}
		#endregion

		#region Method:private void MainDraw( GameTime gametime )
		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="gametime">Q[gCui</param>
		private void MainDraw( GameTime gametime )
		{
			//	fÌæ
			m_ModelLayer.Reset();

			// The sprite layer draws after the models in the same pass, so depth testing is
			// switched on again here before any 3D drawing.
			GraphicsDevice.RenderState.DepthBufferEnable = true;

			//	フィールド
			if( ( m_DispState & DISP.FIELD ) != 0 ) {
				// The field is drawn at once, while objects and characters are only entered into
				// the model layer and drawn later by ModelLayer.Draw.
				m_Field.Draw( m_Camera );
            }

			//	フィールドオブジェクト
			if( ( m_DispState & DISP.OBJECT ) != 0 ) {
				m_FieldObject.Optimize();
				m_FieldObject.Draw( m_Camera, m_ModelLayer );
			}
			//	キャラクター
			if( ( m_DispState & DISP.CHARA ) != 0 ) {
				for( int i = 0; i < m_CharaWork.Count; i++ ) {
					// Each character is entered with its position and a delegate to its own Draw,
					// which the layer calls from ModelLayer.Draw; hidden characters are entered
					// too.
					m_ModelLayer.Entry( m_CharaWork[i].Pos,
							new ModelLayer.DrawMethod(
									m_CharaWork[i].Draw ) );
				}
			}
			
			// Models go first and the sprite text last, so the mode and scale labels are drawn
			// over the scene.
			m_ModelLayer.Draw( m_Camera );
			m_Layer.Draw( gametime );
		}
		#endregion

		/// <summary>
		/// ÎÊ
		/// </summary>
		#region Method:private void ProcGamePad()
		private void ProcGamePad()
		{
			float scale = 1.0f;
			// Both sticks are read once per call; a length of 0.1 or less counts as centred for
			// either stick.
			Vector2 ls = m_PadMonitor.GetStickValue(Buttons.LeftStick);
			Vector2 rs = m_PadMonitor.GetStickValue(Buttons.RightStick);

			//	EX`bNÅJnÏX
			if( rs.Length() > 0.1f ) {
				//	UDの変更
				m_CamPosY += rs.Y * 4.0f;
				// A full stick of 1.0 adds 4 height units and 1/32 radian per update, so a full
				// turn takes about 2π × 32 ≈ 201 updates. The height is then clamped to 100..800,
				// so 798 + 4 = 802 becomes 800.
				m_CamRotY += rs.X / 32.0f;
				// The remainder keeps the angle within one turn; C# % keeps the sign, so a
				// negative angle stays between -2π and 0.
				m_CamRotY %= MathHelper.TwoPi;
				//Qü¹ÍÏª»{Éªè
                m_CamPosY = MathHelper.Clamp(m_CamPosY, 100.0f, 800.0f);
			}

			//	yup4z[hÌÚ®v[hÌÚ®
			if( m_PadMonitor.IsPressedTrigger( Buttons.RightTrigger ) ) {
				// The mode advances CHARA → OBJECT → FIELD → CHARA.
				switch( m_ChangeMode ) {
				case MODE.CHARA:
					m_ChangeMode = MODE.OBJECT;
					break;
				case MODE.OBJECT:
					m_ChangeMode = MODE.FIELD;
					break;
				case MODE.FIELD:
					m_ChangeMode = MODE.CHARA;
					break;
				default:
					break;
				}
			}
			//	ðcYbNÅNXN[j^VÂ\¦Øèð·
			if( m_PadMonitor.IsPressedTrigger( Buttons.DPadLeft ) ) {
				// DPadLeft turns all three layers back on at once.
				m_DispState = DISP.FIELD | DISP.OBJECT | DISP.CHARA;
			}
			//	yAzLN^[\¦<->\¦
			if( m_PadMonitor.IsPressedTrigger( Buttons.DPadUp ) ) {
				// Each other d-pad direction flips one flag with XOR; for example, all on (7) with
				// DPadUp gives 6, which hides the characters.
				m_DispState ^= DISP.CHARA;
			}
			//	yBzQü¹¤p[c\¦<->\¦
			if( m_PadMonitor.IsPressedTrigger( Buttons.DPadRight ) ) {
				m_DispState ^= DISP.OBJECT;
			}
			//	yXzQü¹¶\¦<->\¦
			if( m_PadMonitor.IsPressedTrigger( Buttons.DPadDown ) ) {
				m_DispState ^= DISP.FIELD;
			}

			
			//
			//	ÎÊIuWFNg
			//
			if( m_ChangeMode == MODE.OBJECT ) {
				//	êOçLf[^
				ELEMENT	prevElm = m_ObjElm;
				// The previous values let the object be rebuilt only when its element or type
				// actually changed this frame.
				int		prevIdx = m_ObjIdx;
				//	Qü¹ÎÌÝè
				if( m_PadMonitor.IsPressedTrigger( Buttons.A ) ) {
					// If several face buttons report in the same frame, the last check wins: Y
					// over X over B over A.
					m_ObjElm = ELEMENT.WOOD;
				}
				//	Qü¹ô
				if( m_PadMonitor.IsPressedTrigger( Buttons.B ) ) {
					m_ObjElm = ELEMENT.FIRE;
				}
				//	Qü¹õ
				if( m_PadMonitor.IsPressedTrigger( Buttons.X ) ) {
					m_ObjElm = ELEMENT.WATER;
				}
				//	Qü¹ãÎ
				if( m_PadMonitor.IsPressedTrigger( Buttons.Y ) ) {
					m_ObjElm = ELEMENT.EARTH;
				}
				//	Q[Pb^XPbVÜÅCffbNX
				if( m_PadMonitor.IsPressedTrigger( Buttons.RightShoulder ) ) {
					m_ObjIdx ++;
					// Wraps over the 50 entries of m_FldObjTypeList: 49 then RightShoulder gives
					// 0, and 0 then LeftShoulder gives 49.
					if( m_ObjIdx >= m_FldObjTypeList.Length ) {
						m_ObjIdx = 0;
					}
				}
				//	Q[V£LbNàferbNX
				if( m_PadMonitor.IsPressedTrigger( Buttons.LeftShoulder ) ) {
					m_ObjIdx --;
					if( m_ObjIdx < 0 ) {
						m_ObjIdx = m_FldObjTypeList.Length - 1;
                    }
				}
				if( prevElm != m_ObjElm || prevIdx != m_ObjIdx ) {
					SetFieldObject();
				}
				//	拡大やサイズ変更
				scale = m_FieldObject.GetScale();
				// Past the dead zone, left stick Y adds a tenth of its value per update; in object
				// mode the scale is read back from the object and written again every frame.
				if( ls.Length() > 0.1f ) {
					scale += ls.Y / 10.0f;
				}
				// The label shows scale divided by 3, so a scale of 4.5 reads as 1.5.
				m_FieldObject.SetScale( scale );
				//	^CgÉL[CCectðÄÑoµ
				m_SprScale.String = ( scale / 3.0f ).ToString();
			}
			//
			//	ÎÊtB[h
			//
			if( m_ChangeMode == MODE.FIELD ) {
				int		prevIdx = m_FldIdx;
				//	L£LbNàferbNX
				if( m_PadMonitor.IsPressedTrigger( Buttons.RightShoulder ) ) {
					m_FldIdx ++;
					// The nine field entries wrap the same way: 8 then RightShoulder gives 0.
					if( m_FldIdx >= m_FldElmTypeList.Length ) {
						m_FldIdx = 0;
					}
				}
				//	Q[V£LbNàferbNX
				if( m_PadMonitor.IsPressedTrigger( Buttons.LeftShoulder ) ) {
					m_FldIdx --;
					if( m_FldIdx < 0 ) {
						m_FldIdx = m_FldElmTypeList.Length - 1;
					}
				}
				if( prevIdx != m_FldIdx ) {
					// Change runs only when the index moved, so frames without a shoulder press
					// leave the field untouched.
					m_Field.Change( m_FldElmTypeList[m_FldIdx] );
				}
				// The scale text is cleared because it only applies in object mode.
				m_SprScale.String = "";
			}

			//
			//	ÎÊLN^[b
			//
			if( m_ChangeMode == MODE.CHARA ) {
				int		prevIdx = m_MdlIdx;
				//	L£LbNàferbNX
				if( m_PadMonitor.IsPressedTrigger( Buttons.RightShoulder ) ) {
					m_MdlIdx ++;
					// Wraps over the seven characters built in Initialize.
					if( m_MdlIdx >= m_CharaWork.Count ) {
						m_MdlIdx = 0;
					}
				}
				//	Q[V£LbNàferbNX
				if( m_PadMonitor.IsPressedTrigger( Buttons.LeftShoulder ) ) {
					m_MdlIdx --;
					if( m_MdlIdx < 0 ) {
						m_MdlIdx = m_CharaWork.Count - 1;
					}
				}
				if( prevIdx != m_MdlIdx ) {
					for( int i = 0; i < m_CharaWork.Count; i++ ) {
						// Only the selected character becomes visible; the others are hidden but
						// still updated and entered for drawing.
						m_CharaWork[i].AnimModel.Visible = i == m_MdlIdx;
                    }
				}
				m_SprScale.String = "";
			}
			// The mode name comes from the enum's ToString, for example "OBJECT".
			m_SprText.String = m_ChangeMode.ToString();
		}
		#endregion

		/// <summary>
		/// Jn§Æû
		/// </summary>
		#region Method:private void ProcCamera()
		private void ProcCamera()
		{
			// Places the camera on a circle of radius 700 around the focus, at height m_CamPosY,
			// and aims it at the focus on the ground plane; at angle π/2 with a zero focus and
			// height 500 this gives (700, 500, 0).
			Vector3	pos = m_Camera.Pos;
			//	Æû
			pos.Y = m_CamPosY;
			pos.X = (float)(Math.Sin( m_CamRotY ) * CAMERAPOSLENGTH);
			pos.Z = (float)(Math.Cos( m_CamRotY ) * CAMERAPOSLENGTH);
			pos.X += m_Focus.X;
			pos.Z += m_Focus.Z;
			m_Camera.Pos = pos;
			m_Camera.SetTarget( new Vector3( m_Focus.X, 0, m_Focus.Z ) );
		}
		#endregion

		#region Method:private void SetFieldObject()
		private void SetFieldObject()
		{
			// Called at start and whenever the element or type index changes. It needs m_ObjIdx
			// within m_FldObjTypeList, which the wrapping in ProcGamePad keeps.
			m_FieldObject.ResetObject();
			m_FieldObject.SetObject( m_FldObjTypeList[m_ObjIdx], m_ObjElm, Vector2.Zero );
		}
		#endregion



		//	テストチェック変数
		private FLDOBJTYPE[]	m_FldObjTypeList = {
			FLDOBJTYPE.バケツ,
			FLDOBJTYPE.ローソク,
			FLDOBJTYPE.結晶,
			FLDOBJTYPE.水晶,
			FLDOBJTYPE.フルーツ,
			FLDOBJTYPE.花,
			FLDOBJTYPE.骨,
			FLDOBJTYPE.ホタル,
			FLDOBJTYPE.間欠泉,
			FLDOBJTYPE.風車,
			FLDOBJTYPE.池,
			FLDOBJTYPE.イソギンチャク,
			FLDOBJTYPE.岩,
			FLDOBJTYPE.針葉樹,
			FLDOBJTYPE.かまくら,
			FLDOBJTYPE.枯れ木,
			FLDOBJTYPE.火山,
			FLDOBJTYPE.木箱,
			FLDOBJTYPE.気球,
			FLDOBJTYPE.キノコ,
			FLDOBJTYPE.鯉のぼり,
			FLDOBJTYPE.鉱石,
			FLDOBJTYPE.ランプ,
			FLDOBJTYPE.小さい植物,
			FLDOBJTYPE.湧き水,
			FLDOBJTYPE.沼,
			FLDOBJTYPE.オアシス,
			FLDOBJTYPE.モザイペンギン,
			FLDOBJTYPE.ピラミッド,
			FLDOBJTYPE.モザイらくだ,
			FLDOBJTYPE.リース,
			FLDOBJTYPE.サボテン,
			FLDOBJTYPE.祭壇,
			FLDOBJTYPE.珊瑚,
			FLDOBJTYPE.石像,
			FLDOBJTYPE.モザイ鹿,
			FLDOBJTYPE.モザイ四角,
			FLDOBJTYPE.透明水槽,
			FLDOBJTYPE.太陽,
			FLDOBJTYPE.たき火,
			FLDOBJTYPE.灯台,
			FLDOBJTYPE.蔦,
			FLDOBJTYPE.氷柱,
			FLDOBJTYPE.壺,
			FLDOBJTYPE.積み石,
			FLDOBJTYPE.浮島,
			FLDOBJTYPE.モザイうさぎ,
			FLDOBJTYPE.雪だるま,
			FLDOBJTYPE.氷１,
			FLDOBJTYPE.氷２,
		};
		/// <summary>
		/// This order sets the cycle in field mode; entry 0 is NONE to match the panel texture
		/// chosen in Initialize.
		/// </summary>
		private FIELDELEMENT[]	m_FldElmTypeList = {
			FIELDELEMENT.NONE,
			FIELDELEMENT.WOOD1,
			FIELDELEMENT.WOOD2,
			FIELDELEMENT.FIRE1,
			FIELDELEMENT.FIRE2,
			FIELDELEMENT.WATER1,
			FIELDELEMENT.WATER2,
			FIELDELEMENT.EARTH1,
			FIELDELEMENT.EARTH2,
		};
	}
}
