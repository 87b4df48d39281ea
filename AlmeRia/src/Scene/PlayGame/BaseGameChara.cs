/*
 * Abstract base for game characters. It wraps an animated 3D model, exposes the model's ground
 * position as a 2D Pos, keeps a bounding-sphere Collision centred on that position, and can
 * register the character in the GameMap. Initialize stores the shared scene objects from
 * GameObjectInitParam and builds the model and a radius-1 sphere; subclasses then register on the
 * map and resize the sphere. Each Update sends the current Pos to the map before advancing the
 * animation. Draw culls the model against the camera frustum using the sphere.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
	internal abstract class BaseGameChara : IGameObject
	{
		protected GameMap m_GameMap;
		protected GameField m_GameField;
		protected FieldObject m_FieldObject;
		protected GameEffect m_GameEffect;

		protected AnimationModel m_AnimModel;

		protected GameMapHandle m_MapHdl;

		protected Collision m_Collision;

		protected Vector2 m_MoveVec;

		protected int m_Phase;
		protected int m_Cnt;

		//* アクセサー

		public Vector2 Pos
		{
			get { return Util3D.CnvVector2(this.m_AnimModel.Pos); }
			set
			{
				// The model's current height is passed into the conversion, and the collision
				// centre follows the model, so Pos, the model and the sphere stay at one place.
				this.m_AnimModel.Pos = Util3D.CnvVector3(value, this.m_AnimModel.Pos.Y);
				this.m_Collision.Center = this.m_AnimModel.Pos;
			}
		}

		// キャラ向き
		public float Angle
		{
			get { return this.m_AnimModel.Rotation.Y; }
			// Setting replaces the whole rotation, so any X or Z tilt is dropped.
			set { this.m_AnimModel.Rotation = new Vector3(0f, value, 0f); }
		}
		// キャラ拡大率
		public float Scale
		{
			get { return this.m_AnimModel.Scale.X; }
			// Scale is uniform: the setter writes all three axes and the getter reads only X.
			set { this.m_AnimModel.Scale = new Vector3(value); }
		}

		public Collision Collision
		{
			get { return this.m_Collision; }
			protected set { this.m_Collision = value; }
		}

		public virtual bool Invincible { get { return false; } }
		public virtual bool Active { get { return true; } }


		protected void EntryMap(GAMEMAPOBJECTTYPE type)
		{
			// マップ上に登録
			if(this.m_GameMap == null)
			{
				return ;
			}
			
			// Registers only while the handle reports Invalid, so a second call after a successful
			// entry does nothing.
			if(this.m_MapHdl.Invalid())
			{
				this.m_MapHdl = this.m_GameMap.Entry(type);
			}
		}
		protected void LeaveMap()
		{
			// マップから登録解除
			if(this.m_GameMap == null)
			{
				return ;
			}
			
			if(this.m_MapHdl.Invalid() == false)
			{
				this.m_GameMap.Leave(this.m_MapHdl);
			}
		}

		/// <summary>
		/// Both return their input unchanged; GamePlayer's RUN_SPEED passes through MOVEPARAM.
		/// </summary>
		protected float MOVEPARAM(float value) { return value; }
		protected float ATTACKPARAM(float value) { return value; }

		// キャラを指定の距離移動させる
		protected void SetMove(Vector2 vec)
		{
			// A zero step returns early, leaving both position and facing unchanged.
			if(vec == Vector2.Zero)
			{
				return;
			}

			this.Pos += vec;
			SetAngle(vec);
		}
		protected void SetAngle(Vector2 vec)
		{
			float? calc = Util3D.CalcMoveVectorAngle(vec);
			if(calc.HasValue)
				this.Angle = calc.Value;
		}

		// 障害物との判定
		protected bool CheckFieldObjectHit(Vector2 movpoint)
		{
			// 移動先の座標
			if(movpoint == Pos) return false;
			
			// 移動差
			Vector3 movpoint3 = new Vector3(movpoint.X-this.Pos.X, 0, movpoint.Y-this.Pos.Y);
			// The equal-point case has already returned, so the vector normalized here is never
			// zero; all three rays share this direction on the Y=0 plane.
			Vector3 moveNor = Vector3.Normalize(movpoint3);
			
			// 移動向き
			float ang = (float)Math.Atan2(movpoint3.X, movpoint3.Z);
			
			// 移動長さ
			float len = movpoint3.Length();
			
			// 判定(中央)
			Vector3 rayPoint = new Vector3(Pos.X, 0f, Pos.Y);
			Ray line = new Ray(rayPoint, moveNor);
			
			float? hitlen = this.m_FieldObject.CheckCollision(ref line);
			// A hit counts only when it is nearer than the step length: stepping from (0,0) to
			// (0,5) gives len 5, so an obstacle 4 away blocks and one 6 away does not.
			if(hitlen.HasValue && hitlen < len && hitlen != null)
			{
				return true;
			}
			
			// 判定(右側)
			rayPoint = new Vector3(
				(float)(Pos.X+System.Math.Sin(ang+MathHelper.PiOver2)*this.Collision.Radius),
				0f,
				(float)(Pos.Y+System.Math.Cos(ang+MathHelper.PiOver2)*this.Collision.Radius)
			);
			// ang comes from Atan2(X, Z), so Sin gives the X part and Cos the Z part; adding a
			// quarter turn moves the start one collision radius to the side, e.g. a move along +Z
			// (ang 0) starts this ray at X + Radius.
			line = new Ray(rayPoint, moveNor);
			
			hitlen = this.m_FieldObject.CheckCollision(ref line);
			if(hitlen.HasValue && hitlen < len && hitlen != null)
			{
				return true;
			}
			
			// 判定(左側)
			rayPoint = new Vector3(
				(float)(Pos.X+System.Math.Sin(ang-MathHelper.PiOver2)*this.Collision.Radius),
				0f,
				(float)(Pos.Y+System.Math.Cos(ang-MathHelper.PiOver2)*this.Collision.Radius)
			);
			// Subtracting the quarter turn puts this ray on the other side (X − Radius for a move
			// along +Z), so the three rays cover the sphere's width.
			line = new Ray(rayPoint, moveNor);
			
			hitlen = this.m_FieldObject.CheckCollision(ref line);
			if(hitlen.HasValue && hitlen < len && hitlen != null)
			{
				return true;
			}
			
			return false;
		}

		//* パブリックメソッド

		public virtual bool Initialize(GameObjectInitParam param)
		{
			this.m_GameMap = param.Map;
			this.m_GameField = param.Field;
			this.m_FieldObject = param.FldObj;
			this.m_GameEffect = param.Effect;

			this.m_AnimModel = new AnimationModel();

			// EntryMap registers only while this handle reports Invalid, so subclasses call
			// EntryMap after this method.
			this.m_MapHdl = GameMapHandle.Create();

			this.m_MoveVec = new Vector2(0f);

			this.m_Phase = 0;
			this.m_Cnt = 0;

			// Radius 1 at the origin; the sphere follows the model only once Pos is assigned, and
			// subclasses set their own radius.
			this.m_Collision = new Collision(new BoundingSphere(Vector3.Zero, 1f));

			return true;
		}
		public virtual void Destroy()
		{
			//※カメラはここではdisposeしない

			this.m_GameMap = null;
			this.m_GameField = null;
			this.m_FieldObject = null;
			this.m_GameEffect = null;

			this.m_Collision = null;

			this.m_AnimModel.Destroy();
			this.m_AnimModel = null;
		}
		public virtual bool Update(GameTime gametime)
		{
			// マップ更新
			if(this.m_GameMap != null && this.m_MapHdl.Invalid() == false)
			{
				// Renewing before the animation step records the position that this frame's
				// movement produced.
				this.m_GameMap.Renew(this.m_MapHdl, this.Pos);
			}

			this.m_AnimModel.Update(gametime);

			return true;
		}

		public virtual void Draw(ModelCamera camera)
		{
			// The model is drawn only when the collision sphere touches the camera frustum.
			if(this.Collision.Intersects(camera.Frustum))
			{
				this.m_AnimModel.Draw(camera);
			}
		}

		/// <summary>
		/// Empty defaults; GamePlayer overrides both.
		/// </summary>
		public virtual void ChangeDamage(Vector2 damage, ELEMENT element, FIELDELEMENT field)
		{
		}
		public virtual void ChangeDead()
		{
		}
	}
}
