/*
 * Player character driven by a per-frame state machine: m_StateProc maps each PLAYERSTATE to a
 * handler, and Update calls the current one, using m_Phase and m_Cnt as its step and frame
 * counters. KeyProc turns pad input and the camera angle into a move vector, a boost flag and
 * switches to MOVE, WAIT, TRAP or ATTACK. ChangeDamage and ChangeDead force DAMAGE and DEAD from
 * outside. TRAP and ATTACK place and fire a GameTrap part way through their motions. A
 * PlayerZenmai model is updated and drawn with the player, sharing the back-buffer texture and the
 * Stealth flag.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using AlmeRia.Utility;
using AlmeRia.Utility.Component;
using AlmeRia.Utility.Model3D;
using AlmeRia.Utility.Graphics;

namespace AlmeRia.Scene.PlayGame
{
	internal class GamePlayer : BaseGameChara
	{
		protected GameTrap m_GameTrap;
		protected GraphicsDevice m_GraphicsDevice;

		/// <summary>
		/// Set once in the constructor to 8, since MOVEPARAM returns its input.
		/// </summary>
		private readonly float RUN_SPEED;
		private PlayerZenmai m_Zenmai;

		/// <summary>
		/// Frames of invincibility left; Update counts it down only while Active.
		/// </summary>
		protected int m_InvincibleCnt;

		private PLAYERSTATE m_State;
		private ELEMENT m_TrapElem;

		private delegate void StateProc();
		private Dictionary<PLAYERSTATE, StateProc> m_StateProc;

		private int m_IdleCnt;
		/// <summary>
		/// 180 frames of invincibility after a hit, and more than 500 waiting frames before the
		/// idle motion.
		/// </summary>
		private readonly int INVINCIBLE_TIME = 180;
		private readonly int IDLE_CNT = 500;

		//* アクセサー

		public PLAYERSTATE State { get { return this.m_State; } }

		public override bool Invincible { get { return this.m_InvincibleCnt > 0; } }
		public override bool Active
		{
			get
			{
				switch (this.m_State)
				{
				case PLAYERSTATE.WAIT:
				case PLAYERSTATE.IDLE:
				case PLAYERSTATE.MOVE:
				case PLAYERSTATE.TRAP:
				case PLAYERSTATE.ATTACK:
					return true;
				}
				// DAMAGE and DEAD are missing from this list, so KeyProc ignores input and
				// ChangeDamage is refused while they run.
				return false;
			}
		}
		public bool Action
		{
			get
			{
				switch (this.m_State)
				{
				case PLAYERSTATE.TRAP:
				case PLAYERSTATE.ATTACK:
					return true;
				}
				// While TRAP or ATTACK runs, KeyProc reads neither the stick nor the boost
				// trigger.
				return false;
			}
		}

		public bool Stealth { get; private set; }
		public bool Boost { get; private set; }

		//* パブリックメソッド

		public GamePlayer()
		{
			this.RUN_SPEED = MOVEPARAM(8.0f);
		}

		/// <summary>
		/// PlayerData must be loaded before Initialize, which reads its model and motion data;
		/// DeleteAhead releases it.
		/// </summary>
		public static void LoadAhead(ContentManager content)
		{
			DataList.PlayerData.Load(content);
		}
		public static void DeleteAhead()
		{
			DataList.PlayerData.Unload();
		}
		
		private void InitBackBufferTexture(Game game){
		}

		private Texture2D GetBackBufferTexture(GraphicsDevice grpdev)
		{
			// Render target 0 is unbound so its texture can be taken, then bound again so later
			// drawing still goes to it.
			RenderTarget2D renderTarget = grpdev.GetRenderTarget(0) as RenderTarget2D;
			Texture2D renderImage = null;
			
			// 一度セットを解除
			grpdev.SetRenderTarget(0, null);
			renderImage = renderTarget.GetTexture();
			grpdev.SetRenderTarget(0, renderTarget);
			return renderImage;
		}

		public override bool Initialize(GameObjectInitParam param)
		{
			this.InitBackBufferTexture(param.Game);
			
			base.Initialize(param);
			// Replaces the plain AnimationModel built by base.Initialize, so it must come after
			// that call; Draw later casts it back to PlayerModel.
			this.m_AnimModel = new PlayerModel();

			this.m_GameTrap = param.Trap;
			this.m_GraphicsDevice = param.Game.GraphicsDevice;

			this.m_Zenmai = new PlayerZenmai();
			this.m_Zenmai.Initialize(param.Content);

			// モデル・アニメーション設定
			this.m_AnimModel.Initialize(
				DataList.PlayerData.DATABODY,
				true, MDLLAYER.M8_ANIMCHARA
			);
			this.m_AnimModel.EntryAnimation(
				DataList.PlayerData.MOTIONWAIT,
				DataList.PlayerData.DATAWAIT
			);
			this.m_AnimModel.EntryAnimation(
				DataList.PlayerData.MOTIONIDLE,
				DataList.PlayerData.DATAIDLE
			);
			this.m_AnimModel.EntryAnimation(
				DataList.PlayerData.MOTIONWALK,
				DataList.PlayerData.DATAWALK
			);
			this.m_AnimModel.EntryAnimation(
				DataList.PlayerData.MOTIONRUN,
				DataList.PlayerData.DATARUN
			);
			this.m_AnimModel.EntryAnimation(
				DataList.PlayerData.MOTIONTRAP,
				DataList.PlayerData.DATATRAP
			);
			this.m_AnimModel.EntryAnimation(
				DataList.PlayerData.MOTIONATTACK,
				DataList.PlayerData.DATAATTACK
			);
			this.m_AnimModel.EntryAnimation(
				DataList.PlayerData.MOTIONDAMAGE,
				DataList.PlayerData.DATADAMAGE
			);
			this.m_AnimModel.EntryAnimation(
				DataList.PlayerData.MOTIONDIE,
				DataList.PlayerData.DATADIE
			);

			this.m_AnimModel.SetAnimation(DataList.PlayerData.MOTIONWAIT);

			// Registers on the map as PLAYER; base.Update renews this entry every frame.
			this.EntryMap(GAMEMAPOBJECTTYPE.PLAYER);

			this.m_Collision.Radius = 30f;

			this.m_InvincibleCnt = 0;
			this.Boost = false;
			this.m_State = PLAYERSTATE.WAIT;
			// Starting at 440, the counter passes IDLE_CNT after 61 waiting frames, so the first
			// idle motion comes sooner than the 501 frames needed after later resets to 0.
			this.m_IdleCnt = IDLE_CNT-60;
			this.m_TrapElem = ELEMENT.NONE;

			// ステートごとのメソッド
			this.m_StateProc = new Dictionary<PLAYERSTATE, StateProc>(7);
			// One handler for each of the seven states; Update looks up the current state here
			// every frame.
			this.m_StateProc.Add(PLAYERSTATE.WAIT, this.StateWait);
			this.m_StateProc.Add(PLAYERSTATE.IDLE, this.StateIdle);
			this.m_StateProc.Add(PLAYERSTATE.MOVE, this.StateMove);
			this.m_StateProc.Add(PLAYERSTATE.TRAP, this.StateTrap);
			this.m_StateProc.Add(PLAYERSTATE.ATTACK, this.StateAttack);
			this.m_StateProc.Add(PLAYERSTATE.DAMAGE, this.StateDamage);
			this.m_StateProc.Add(PLAYERSTATE.DEAD, this.StateDead);

			this.m_AnimModel.Scale *= 1.5f;
			this.m_Collision.Radius *= 1.5f;

			return true;
		}
		public override void Destroy()
		{
			this.m_GameTrap = null;
			this.m_GraphicsDevice = null;

			this.m_StateProc.Clear();
			this.m_StateProc = null;

			this.m_Zenmai.Destroy();
			this.m_Zenmai = null;
			
			base.Destroy();
		}
		public override bool Update(GameTime gametime)
		{
			// The timer stops while DAMAGE or DEAD runs, and Stealth is true exactly while the
			// timer is above zero.
			if(this.Invincible && this.Active)
			{
				this.m_InvincibleCnt--;
			}
			this.Stealth = this.Invincible;

			// 各ステートごとの処理
			this.m_StateProc[this.m_State].Invoke();


			// Checked after the handler, so a return to WAIT during this frame already counts; any
			// other state resets the counter.
			if(this.m_State == PLAYERSTATE.WAIT)
			{
				this.m_IdleCnt++;
				if(this.m_IdleCnt > IDLE_CNT)
				{
					this.m_State = PLAYERSTATE.IDLE;
					this.m_Phase = 0;
					this.m_Cnt = 0;
				}
			}
			else
			{
				this.m_IdleCnt = 0;
			}

			// base.Update runs after the handler so the map receives this frame's position, and
			// the zenmai follows afterwards so it reads the player's updated bones.
			base.Update(gametime);

			this.m_Zenmai.Update(gametime, this.m_AnimModel);
			
			return true;
		}
		public override void Draw(ModelCamera camera)
		{
			Texture2D bbTexture = this.GetBackBufferTexture(this.m_GraphicsDevice);
			
			var playerModel = this.m_AnimModel as PlayerModel;
			playerModel.SetDrawParam(bbTexture, this.Stealth);
			this.m_Zenmai.model.SetDrawParam(bbTexture, this.Stealth);

			// 表示
			base.Draw(camera);
			
			this.m_Zenmai.Draw(camera);
		}

		private void MoveAnimation()
		{
			if(m_MoveVec != Vector2.Zero)
			{
				// 2.4 separates walking from running: with RUN_SPEED 8, a stick tilt above 0.3
				// runs, and with boost (16), a tilt above 0.15 runs.
				if(this.m_MoveVec.Length() > 2.4f)
				{
					this.m_AnimModel.ChangeAnimation(DataList.PlayerData.MOTIONRUN);
				}
				else
				{
					this.m_AnimModel.ChangeAnimation(DataList.PlayerData.MOTIONWALK);
				}
				return;
			}

			this.m_AnimModel.ChangeAnimation(DataList.PlayerData.MOTIONWAIT);
		}

		void StateWait()
		{
			this.MoveAnimation();
			// With a zero vector SetMove returns at once, so standing still keeps the current
			// facing.
			SetMove(this.m_MoveVec);
		}

		void StateIdle()
		{
			switch(this.m_Phase)
			{
			case 0:
				this.m_AnimModel.SetAnimation(DataList.PlayerData.MOTIONIDLE, false);
				this.m_Phase = 1;
				break;

			case 1:
				if(this.m_AnimModel.IsEnd)
				{
					this.m_State = PLAYERSTATE.WAIT;
					this.m_Phase = 0;
					this.m_Cnt = 0;
				}
				break;
			}
		}
		void StateMove()
		{
			// 現在向き
			float prevAng = this.Angle;

			// 設定相手の方向
			float? calcang = Util3D.CalcMoveVectorAngle(this.m_MoveVec);

			this.MoveAnimation();

			// SetMove snaps Angle to the full move direction; the block below overwrites that with
			// an eased turn starting from prevAng.
			SetMove(this.m_MoveVec);


			//----------------

			// 向きの差分。
			// 加算向き。補間。
			if(calcang.HasValue)
			{
				// The angle turns a quarter of the remaining difference each frame, then is
				// wrapped by CorrectAngle180.
				float plus = prevAng + ((Util3D.SubtractAngle(prevAng, calcang.Value)) / 4);
				this.Angle = Util3D.CorrectAngle180(plus);
			}
		}

		void StateTrap()
		{
			switch(this.m_Phase)
			{
			case 0:
				this.m_AnimModel.SetAnimation(DataList.PlayerData.MOTIONTRAP, false);
				this.m_Phase = 1;
				break;

			case 1:
				this.m_Cnt++;
				// The trap is placed once, when 28% of the non-looping motion has played; phase 2
				// then waits until 90% before returning to WAIT.
				if(this.m_AnimModel.PlayAmount >= 0.28f)
				{
					this.m_GameTrap.SetTrap(this.Pos);

					this.m_Phase = 2;
				}
				break;

			case 2:
				this.m_Cnt++;
				if(this.m_AnimModel.PlayAmount >= 0.9f)
				{
					// m_Phase is left at 2 here; every entry into a phased state resets it.
					this.m_State = PLAYERSTATE.WAIT;
				}
				break;
			}
		}
		void StateAttack()
		{
			switch(this.m_Phase)
			{
			case 0:
				this.m_AnimModel.SetAnimation(DataList.PlayerData.MOTIONATTACK, false);
				this.m_Phase = 1;
				break;

			case 1:
				this.m_Cnt++;
				if(this.m_AnimModel.PlayAmount >= 0.28f)
				{
					// Fires the trap with the element KeyProc chose once 28% of the motion has
					// played, then returns to WAIT at 80%.
					this.m_GameTrap.BootTrap(this.m_TrapElem);

					this.m_Phase = 2;
				}
				break;

			case 2:
				this.m_Cnt++;
				if(this.m_AnimModel.PlayAmount >= 0.8f)
				{
					this.m_State = PLAYERSTATE.WAIT;
				}
				break;
			}
		}
		void StateDamage()
		{
			switch(this.m_Phase)
			{
			case 0:
				//※SE、演出などダメージ反映
				AudioUtil.PlayAudio(AUDIOLABEL.SE_PLAYER_DAMAGE);
				// Phase 0 runs once: it plays the sound, spawns the effect, starts the damage
				// motion and clears the move vector.
				this.m_GameEffect.Entry(EFFECTTYPE.DAMAGE, this.m_AnimModel.Pos);

				this.m_AnimModel.ChangeAnimation(DataList.PlayerData.MOTIONDAMAGE, false);
				this.m_MoveVec = Vector2.Zero;
				this.m_Phase++;
				break;
				
			case 1:
				this.m_Cnt++;
				// After 61 frames of DAMAGE the player gets 180 frames of invincibility; Active is
				// false until then, so the timer does not run and further damage is refused.
				if(this.m_Cnt>60)
				{
					this.m_InvincibleCnt = INVINCIBLE_TIME;
					this.m_State = PLAYERSTATE.WAIT;
					this.m_Phase = 0;
					this.m_Cnt = 0;
				}
				break;
			}
		}
		void StateDead()
		{
			switch(this.m_Phase)
			{
			case 0:
				this.m_AnimModel.ChangeAnimation(DataList.PlayerData.MOTIONDIE, false);
				this.m_MoveVec = Vector2.Zero;
				this.m_Phase++;
				break;

			case 1:
				// 向き
				if(this.m_AnimModel.PlayAmount < 0.4f)
				{
					// Spins 0.09 radians a frame during the first 40% of the death motion.
					this.Angle = m_AnimModel.Rotation.Y + 0.09f;
				}
				if(this.m_AnimModel.IsEnd)
				{
					this.m_Phase = 2;
				}
				break;
			case 2:
				// The zenmai slows by 0.007 a frame; a speed of 1.0 drops below zero on the 143rd
				// frame and is clamped, and phase 3 has no case, so nothing more happens after
				// that.
				this.m_Zenmai.model.PlaySpeed -= 0.007f;
				if(this.m_Zenmai.model.PlaySpeed < 0f)
				{
					this.m_Zenmai.model.PlaySpeed = 0f;
					this.m_Phase = 3;
				}
				break;
			}
		}

		public void KeyProc(PadMonitor gamepad, bool settrap, float camrotY)	// カメラの向きも入力しないと
		{
			if(this.Active && this.Action == false)
			{
				// Boost requires the right trigger while the player is free to act; otherwise it
				// is off.
				this.Boost = gamepad.IsPressed(Buttons.RightTrigger);
			}
			else
			{
				this.Boost = false;
			}

			// Both models play at 2 when boosting and at 1.2 otherwise.
			this.m_AnimModel.PlaySpeed = this.m_Zenmai.model.PlaySpeed = (this.Boost ? 2f : 1.2f);


			// スティックの向きを移動
			Vector2 st;
			Vector2 movVec;
			float len, rot, x, y;
			#region スティックで向きと移動量を取得
			if(this.Active && this.Action == false)
			{
				st = gamepad.GetStickValue(Buttons.LeftStick);
				// 0.1 is the stick dead zone; below it the player stops.
				if(st.Length() > 0.1f)
				{
					len = this.RUN_SPEED * (this.Boost ? 2f : 1f);
					// With camrotY 0, pushing right (1,0) gives rot π/2 and a move of (8, 0), and
					// pushing up (0,1) gives rot π and (0, −8); half tilt halves the distance.
					rot = camrotY +
						(float)Math.Atan2(st.Y, st.X) + MathHelper.PiOver2
						;
					x = (float)(Math.Sin(rot) * (len*st.Length()));
					y = (float)(Math.Cos(rot) * (len*st.Length()));
					
					movVec = new Vector2(x, y);
					
					this.m_MoveVec = movVec;

					this.m_State = PLAYERSTATE.MOVE;
				}
				else
				{
					this.m_MoveVec = Vector2.Zero;
					
					// Releasing the stick does not cut a running idle motion short.
					if(this.m_State != PLAYERSTATE.IDLE)
					{
						this.m_State = PLAYERSTATE.WAIT;
					}
				}

				// ワナトラップ
				if(settrap)
				{
					// Trap input is read after the stick, so a trap action overrides a MOVE set in
					// the same call; with no trap out, right shoulder starts placing one, and with
					// one READY, GetBootElement picks the element that fires it.
					if(this.m_GameTrap.State == TRAPSTATE.NONE)
					{
						if(gamepad.IsPressedTrigger(Buttons.RightShoulder))
						{
							// Movement is cleared so no leftover vector is carried into the
							// action.
							this.m_MoveVec = Vector2.Zero;
							// セット
							this.m_State = PLAYERSTATE.TRAP;
							this.m_Phase = this.m_Cnt = 0;
						}
					}
					else if(this.m_GameTrap.State == TRAPSTATE.READY)
					{
						ELEMENT elem = this.m_GameTrap.GetBootElement(gamepad);
						if(elem != ELEMENT.NONE)
						{
							this.m_MoveVec = Vector2.Zero;

							this.m_State = PLAYERSTATE.ATTACK;
							this.m_TrapElem = elem;
							this.m_Phase = this.m_Cnt = 0;
						}
					}
				}
			}
			#endregion
		}

		public override void ChangeDamage(Vector2 damage, ELEMENT element, FIELDELEMENT field)
		{
			// Hits are ignored while invincible or outside the active states, so a running DAMAGE
			// or DEAD is never restarted.
			if(this.Invincible == false && this.Active)
			{
				this.m_State = PLAYERSTATE.DAMAGE;
				this.m_Phase = 0;
				this.m_Cnt = 0;
			}
		}
		public override void ChangeDead()
		{
			// Unlike ChangeDamage this always applies; it clears invincibility and Stealth and
			// sets both models to speed 1.0.
			this.m_State = PLAYERSTATE.DEAD;
			this.m_Phase = 0;
			this.m_Cnt = 0;

			this.Stealth = false;
			this.m_InvincibleCnt = 0;

			this.m_AnimModel.PlaySpeed = this.m_Zenmai.model.PlaySpeed = 1.0f;
		}
	}
}
