/*
 * Drives one placeable trap through the NONE, READY and BOOT states. SetTrap places it from NONE,
 * shows its wait animation and registers it on the GameMap. BootTrap, from READY, stores the
 * element, unregisters the trap and starts the boot sequence. Update runs the current state each
 * frame and returns the trap to NONE when the boot animation ends. IsBootTrigger is true only
 * during the first Update after BootTrap, so SetEffect, called after Update in the same frame,
 * fires its effect and sound once per boot.
 */
using AlmeRia.Utility;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace AlmeRia.Scene.PlayGame
{
	/// <summary>
	/// ゲーム中トラップ
	/// </summary>
	internal class GameTrap : IGameObject
	{
		private readonly string MOTION_WAIT = "wait";
		private readonly string MOTION_BOOT = "boot";

		private GameMap m_GameMap;
		private GameEffect m_GameEffect;
		private Utility.Model3D.AnimationModel m_AnimModel;
		private GameMapHandle m_MapHdl;
		private Utility.Model3D.Collision m_Collision;
		private int m_Phase;
		private int m_Cnt;

		/// <summary>
		/// 平面位置取得/設定
		/// </summary>
		public Vector2 Pos
		{
			// Maps the model's X and Z onto the plane; the setter forces height 0 and moves the
			// collision sphere along with it.
			get { return new Vector2(m_AnimModel.Pos.X, m_AnimModel.Pos.Z); }
			set
			{
				m_AnimModel.Pos = new Vector3(value.X, 0, value.Y);
				m_Collision.Center = m_AnimModel.Pos;
			}
		}

		/// <summary>
		/// コリジョン取得
		/// </summary>
		public Utility.Model3D.Collision Collision
		{
			get { return m_Collision; }
			private set { m_Collision = value; }
		}

		/// <summary>
		/// トラップの属性
		/// </summary>
		public ELEMENT Element { get; private set; }

		/// <summary>
		/// トラップ状態
		/// </summary>
		public TRAPSTATE State { get; private set; }

		/// <summary>
		/// トラップ起動タイミング？
		/// </summary>
		public bool IsBootTrigger { get; private set; }

		#region interface

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="param">GameObjectInitParam</param>
		/// <returns>成否</returns>
		public bool Initialize(GameObjectInitParam param)
		{
			m_GameMap = param.Map;
			m_GameEffect = param.Effect;
			m_AnimModel = new Utility.Model3D.AnimationModel();
			m_MapHdl = GameMapHandle.Create();

			m_AnimModel.Initialize(param.Content.Load<Model>("Model/Chara/player/trap_body"), false, 2);
			m_AnimModel.EntryAnimation(MOTION_WAIT, param.Content.Load<Model>("Model/Chara/player/trap_wait"));
			m_AnimModel.EntryAnimation(MOTION_BOOT, param.Content.Load<Model>("Model/Chara/player/trap_anim"));
			m_AnimModel.SetAnimation(MOTION_WAIT);
			m_AnimModel.Visible = false;

			// The sphere starts at radius 50 and is widened to 75 below.
			m_Collision = new Utility.Model3D.Collision(new BoundingSphere(Vector3.Zero, 50f));

			IsBootTrigger = false;
			State = TRAPSTATE.NONE;
			m_Phase = 0;
			m_Cnt = 0;

			m_AnimModel.Scale *= 4f;
			m_Collision.Radius *= 1.5f;

			return true;
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void Destroy()
		{
			m_AnimModel.Destroy();
			m_AnimModel = null;
			m_Collision = null;

			m_GameMap = null;
			m_GameEffect = null;
		}

		/// <summary>
		/// 更新
		/// </summary>
		/// <param name="gametime">GameTime</param>
		/// <returns>成否</returns>
		public bool Update(GameTime gametime)
		{
			// Cleared on every frame, so the trigger lasts for a single Update only.
			IsBootTrigger = false;
			switch (State)
			{
				case TRAPSTATE.NONE: State_None(gametime); break;
				case TRAPSTATE.READY: State_Ready(gametime); break;
				case TRAPSTATE.BOOT: State_Boot(gametime); break;
			}

			return true;
		}

		/// <summary>
		/// 描画
		/// </summary>
		/// <param name="camera">視点</param>
		public void Draw(Utility.Model3D.ModelCamera camera)
		{
			switch (State)
			{
				case TRAPSTATE.READY:
					// Drawn only when the collision sphere touches the view frustum; nothing is
					// drawn in NONE.
					if (m_Collision.Intersects(camera.Frustum))
					{
						m_AnimModel.Draw(camera);
					}
					break;
				case TRAPSTATE.BOOT:
					if (m_Collision.Intersects(camera.Frustum))
					{
						m_AnimModel.Draw(camera);
					}
					break;
			}
		}

		#endregion interface

		private bool State_None(GameTime gametime)
		{
			m_AnimModel.Visible = false;
			m_Cnt = 0;
			return true;
		}

		private bool State_Ready(GameTime gametime)
		{
			m_AnimModel.Update(gametime);
			m_AnimModel.Visible = true;
			return true;
		}

		private bool State_Boot(GameTime gametime)
		{
			// Records PlayAmount before this frame's Update, so the 0.2 crossing below can be
			// detected.
			float playamount = m_AnimModel.PlayAmount;
			m_AnimModel.Update(gametime);

			switch (m_Phase)
			{
				case 0:
					// m_Cnt is 0 only on the first boot frame, which raises IsBootTrigger; on the
					// 26th Update m_Cnt reaches 26 and the boot animation starts.
					IsBootTrigger = m_Cnt == 0;
					m_Cnt++;
					if (m_Cnt > 25)
					{
						m_AnimModel.SetAnimation(MOTION_BOOT, false);
						m_Phase = 1;
						m_Cnt = 0;
					}
					break;
				case 1:
					// The boot sound plays on the frame the animation passes 0.2 of its
					// PlayAmount; this needs the previous value below 0.2, so it plays once per
					// run.
					if (playamount < 0.2f && 0.2f <= m_AnimModel.PlayAmount)
					{
						AudioUtil.PlayAudio(AUDIOLABEL.SE_TRAP_BOOT);
					}
					m_Cnt++;
					if (m_AnimModel.IsEnd)
					{
						State = TRAPSTATE.NONE;
					}
					break;
			}

			m_AnimModel.Visible = true;

			return true;
		}

		/// <summary>
		/// トラップの属性を発動準備中に取得
		/// </summary>
		/// <param name="gamepad">コントローラー</param>
		/// <returns>発動属性。押されていないときはELEMENT.NONE</returns>
		public ELEMENT GetBootElement(Utility.Component.PadMonitor gamepad)
		{
			if (State == TRAPSTATE.READY)
			{
				// Buttons are checked in A, B, X, Y order, so if several are pressed together the
				// first one listed wins.
				if (gamepad.IsPressedTrigger(Buttons.A)) return ELEMENT.WOOD;
				if (gamepad.IsPressedTrigger(Buttons.B)) return ELEMENT.FIRE;
				if (gamepad.IsPressedTrigger(Buttons.X)) return ELEMENT.WATER;
				if (gamepad.IsPressedTrigger(Buttons.Y)) return ELEMENT.EARTH;
			}

			return ELEMENT.NONE;
		}

		/// <summary>
		/// トラップ設置
		/// </summary>
		/// <param name="pos">平面座標</param>
		public void SetTrap(Vector2 pos)
		{
			// Calls made while READY or BOOT are ignored, so the trap cannot be placed again until
			// it has finished booting.
			if (State == TRAPSTATE.NONE)
			{
				m_AnimModel.SetAnimation(MOTION_WAIT);
				m_AnimModel.Pos = new Vector3(pos.X, 0f, pos.Y);
				m_Collision.Center = m_AnimModel.Pos;
				State = TRAPSTATE.READY;
				AudioUtil.PlayAudio(AUDIOLABEL.SE_TRAP_SET);
				m_MapHdl = m_GameMap.Entry(GAMEMAPOBJECTTYPE.TRAP);
				m_GameMap.Renew(m_MapHdl, pos);
			}
		}

		/// <summary>
		/// トラップ発動
		/// </summary>
		/// <param name="element">発動属性</param>
		public void BootTrap(ELEMENT element)
		{
			if (State == TRAPSTATE.READY)
			{
				Element = element;
				State = TRAPSTATE.BOOT;
				m_Phase = 0;
				m_Cnt = 0;
				// The trap leaves the map as soon as it boots, though it stays visible until the
				// animation ends.
				m_GameMap.Leave(m_MapHdl);
			}
		}

		/// <summary>
		/// トラップのエフェクト
		/// </summary>
		/// <param name="element">属性</param>
		/// <exception cref="System.Exception">
		/// illegal trap effect
		/// </exception>
		public void SetEffect(ELEMENT element)
		{
			if (IsBootTrigger)
			{
				// NONE means no button chose an element and gives the failure effect; NULL or any
				// other value throws.
				switch (element)
				{
					case ELEMENT.NONE:
						m_GameEffect.Entry(EFFECTTYPE.SUKA, m_AnimModel.Pos);
						AudioUtil.PlayAudio(AUDIOLABEL.SE_TRAP_FAILED);
						break;
					case ELEMENT.WOOD:
						m_GameEffect.Entry(EFFECTTYPE.WOOD, m_AnimModel.Pos);
						AudioUtil.PlayAudio(AUDIOLABEL.SE_TRAP_EFFECT);
						break;
					case ELEMENT.FIRE:
						m_GameEffect.Entry(EFFECTTYPE.FIRE, m_AnimModel.Pos);
						AudioUtil.PlayAudio(AUDIOLABEL.SE_TRAP_EFFECT);
						break;
					case ELEMENT.WATER:
						m_GameEffect.Entry(EFFECTTYPE.WATER, m_AnimModel.Pos);
						AudioUtil.PlayAudio(AUDIOLABEL.SE_TRAP_EFFECT);
						break;
					case ELEMENT.EARTH:
						m_GameEffect.Entry(EFFECTTYPE.EARTH, m_AnimModel.Pos);
						AudioUtil.PlayAudio(AUDIOLABEL.SE_TRAP_EFFECT);
						break;
					default:
						throw new System.Exception("illegal trap effect : " + element);
				}
			}
		}
	}
}
