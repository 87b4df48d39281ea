/*
 * Draws a field panel mesh with its own shader, which cross-fades between two textures, and does
 * not use the mesh's built-in effects. InitEffect must run first, because Draw does nothing until
 * it has. InitCurrentTexture sets the starting texture with no fade in progress. ChangeNextTexture
 * starts a new fade by resetting the blend amount, Update advances that amount by a fixed step per
 * call, and Draw passes both textures and the amount to the shader each frame. The field ID from
 * the last accepted change is kept so that repeating the same request does not restart the fade.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
	/// <summary>
	/// フィールドパネルのモデル（グレイン付き）
	/// </summary>
	class FieldPanelModel : BasicModel
	{
		//--- 内部エフェクトを使う描画用
		private GraphicsDevice m_GraphicsDevice;
		private Effect m_Effect;
		private Texture2D m_CurrentTexture;
		private Texture2D m_NextTexture;
		private float m_Amount;
		/// <summary>
		/// Field ID of the texture now in m_NextTexture. ChangeNextTexture compares against it to
		/// ignore repeated requests.
		/// </summary>
		private FIELDELEMENT m_TexID;

		/// <summary>ブレンド量</summary>
		public float BlendAmount { get { return (m_Amount); } }
		/// <summary>現在のフィールドID</summary>
		public FIELDELEMENT CurrentField { get { return (m_TexID); } }
		/// <summary>現在のフィールドの属性値</summary>
		public ELEMENT CurrentElement
		{
			get {
				switch ( m_TexID ) {
				case FIELDELEMENT.WOOD1: case FIELDELEMENT.WOOD2: return ( ELEMENT.WOOD );
				case FIELDELEMENT.FIRE1: case FIELDELEMENT.FIRE2: return ( ELEMENT.FIRE );
				case FIELDELEMENT.WATER1: case FIELDELEMENT.WATER2: return ( ELEMENT.WATER );
				case FIELDELEMENT.EARTH1: case FIELDELEMENT.EARTH2: return ( ELEMENT.EARTH );
				case FIELDELEMENT.NONE: return ( ELEMENT.NONE );
				}
				// Any FIELDELEMENT value not listed in the cases above reaches this throw.
				throw ( new System.Exception("illegal field element") );
			}
		}

		/// <summary>
		/// 内部エフェクトの初期化
		/// </summary>
		public bool InitEffect( ContentManager content, GraphicsDevice grpdev )
		{
			m_GraphicsDevice = grpdev;
			// Draw skips rendering while this effect is null, so a panel whose InitEffect was
			// never called stays invisible.
			m_Effect = content.Load<Effect>("Model/Fx/FieldPanel");
			return ( true );
		}
		/// <summary>
		/// 現在のフィールドテクスチャを設定
		/// </summary>
		public void InitCurrentTexture( Texture2D tex )
		{
			m_CurrentTexture = tex;
			m_NextTexture = tex;
			// An amount of 1 with both textures the same means no fade is running. Setting the ID
			// to NONE means a later ChangeNextTexture with NONE returns false and changes nothing.
			m_Amount = 1.0f;
			m_TexID = FIELDELEMENT.NONE;
		}
		/// <summary>
		/// 破棄．
		/// </summary>
		public override void Destroy()
		{
			m_GraphicsDevice = null;
			if ( m_Effect != null ) {
				m_Effect.Dispose();
				m_Effect = null;
			}
			m_CurrentTexture = null;
			m_NextTexture = null;
			base.Destroy();
		}
		/// <summary>
		/// 更新
		/// </summary>
		public override void Update( GameTime gametime)
		{
			base.Update( gametime );
			if ( m_Amount < 1.0f ) {
				// Moves 0.01 per Update, so a fade started at 0 takes about 100 updates; after 50
				// updates the amount is about 0.5. Min holds the final value at exactly 1 despite
				// float drift.
				m_Amount = MathHelper.Min( m_Amount+0.01f, 1.0f );
			}
		}
		/// <summary>
		/// 描画
		/// </summary>
		public override void Draw( ModelCamera camera )
		{
			if ( Model != null && m_Effect != null && Visible ) {
				//--- 内部エフェクトの設定
				m_Effect.CurrentTechnique = m_Effect.Techniques["FldTech"];
				m_Effect.Parameters["CurrentTexture"].SetValue( m_CurrentTexture );
				m_Effect.Parameters["NextTexture"].SetValue( m_NextTexture );
				m_Effect.Parameters["Amount"].SetValue( m_Amount );
				m_Effect.Parameters["View"].SetValue( camera.View );
				m_Effect.Parameters["Projection"].SetValue( camera.Projection );

				//--- モデルを構成するパーツごとに処理していく
				foreach ( ModelMesh mesh in Model.Meshes ) {
					//--- 最適化前後で判定
					if ( m_IsOptimize ) {
						m_Effect.Parameters["World"].SetValue( m_OptimizeMatrix );
					} else {
						// The bone transform comes first, then scale, then translation, under
						// XNA's row-vector multiplication order.
						Matrix meshWorld = m_Transforms[mesh.ParentBone.Index] * Matrix.CreateScale(Scale) * Matrix.CreateTranslation(Pos);
						m_Effect.Parameters["World"].SetValue( meshWorld );
					}

					//--- モデルをレンダリング
					for ( int i = 0; i < mesh.MeshParts.Count; i++ ) {
						ModelMeshPart part = mesh.MeshParts[i];
						if ( part.NumVertices > 0 ) {
							// The effect and its first pass are begun and ended around each mesh
							// part, so the World value set for the mesh above applies to every
							// part of that mesh.
							m_Effect.Begin();
							EffectPass pass = m_Effect.CurrentTechnique.Passes[0];
							pass.Begin();

							m_GraphicsDevice.Indices = mesh.IndexBuffer;
							m_GraphicsDevice.VertexDeclaration = part.VertexDeclaration;
							m_GraphicsDevice.Vertices[0].SetSource( mesh.VertexBuffer, part.StreamOffset, part.VertexStride );
			
							m_GraphicsDevice.DrawIndexedPrimitives( PrimitiveType.TriangleList, part.BaseVertex, 0, part.NumVertices, part.StartIndex, part.PrimitiveCount );
						
							pass.End();
							m_Effect.End();
						}
					}
				}
			}
		}
		/// <summary>
		/// フィールドテクスチャを切り替え
		/// </summary>
		public bool ChangeNextTexture( FIELDELEMENT id, Texture2D tex )
		{
			if ( id != m_TexID ) {
				// The outgoing texture is whatever was the target, so a change made mid-fade drops
				// the partly blended state. For example, NONE to WOOD1 and then FIRE1 at amount
				// 0.4 gives current WOOD1, next FIRE1, amount 0.
				m_CurrentTexture = m_NextTexture;
				m_NextTexture = tex;
				m_Amount = 0.0f;
				m_TexID = id;
				return ( true );
			}
			return ( false );
		}
		/// <summary>
		/// 最適化
		/// </summary>
		public override void Optimize()
		{
			foreach (ModelMesh mesh in Model.Meshes) {
				m_OptimizeMatrix = m_Transforms[mesh.ParentBone.Index] * Matrix.CreateScale(Scale) * Matrix.CreateTranslation(Pos);
			}
			// From here on Draw uses the cached World matrix for every mesh, so later changes to
			// Pos or Scale no longer move the panel.
			m_IsOptimize = true;
		}
	}
}
