/*
 * Draws a static model through the BasicEffect instances stored in each mesh, placing it from the
 * base class's Pos, Scale and Rotation.Y. Initialize copies the absolute bone transforms once.
 * Each Draw multiplies a mesh's bone transform by the model's world matrix, then writes lighting,
 * alpha and the camera matrices into every effect of that mesh before drawing it. Optimize freezes
 * the world matrix.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AlmeRia.Utility.Model3D
{
	/// <summary>
	/// 静的なモデルクラスの基本形
	/// </summary>
	class BasicModel : ModelBase
	{
		//--- フラグ
		private bool m_EnableAlpha;
		private bool m_EnableLight;
		private bool m_EnableLightDirection;

		//--- ライトの向き
		private Vector3 m_LightDirection0;
		private Vector3 m_LightDirection1;

		//--- トランスフォーム
		protected Matrix[] m_Transforms;

		//--- 最適化
		protected bool m_IsOptimize;
		/// <summary>
		/// Cached world matrix that Draw uses once m_IsOptimize is set.
		/// </summary>
		protected Matrix m_OptimizeMatrix;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public BasicModel()
		{
			this.m_EnableAlpha = false;
			this.m_EnableLight = true;
			this.m_EnableLightDirection = false;
			this.m_LightDirection0 = Vector3.Zero;
			this.m_LightDirection1 = Vector3.Zero;
			this.m_Transforms = null;
			this.m_IsOptimize = false;
		}
		/// <summary>
		/// 初期化
		/// </summary>
		public override bool Initialize( Model mdl )
		{
			if ( base.Initialize( mdl ) == false ) {
				// Draw indexes m_Transforms, so a failed base initialization throws instead of
				// leaving the array null.
				throw ( new System.Exception("model data is null") );
			}
			m_Transforms = new Matrix[ mdl.Bones.Count ];
			// Computed once here, so later bone changes do not affect drawing.
			mdl.CopyAbsoluteBoneTransformsTo( m_Transforms );
			return ( true );
		}
		/// <summary>
		/// 破棄
		/// </summary>
		public override void Destroy()
		{
			this.m_Transforms = null;
			base.Destroy();
		}
		/// <summary>
		/// 更新
		/// </summary>
		public override void Update( GameTime gametime )
		{
		}
		/// <summary>
		/// 描画
		/// </summary>
		public override void Draw( ModelCamera camera )
		{
			if ( Model != null && Visible ) {
				//--- モデルをワールド座標に配置
				Matrix world = m_IsOptimize ? m_OptimizeMatrix : Matrix.CreateRotationY(Rotation.Y) * Matrix.CreateScale(Scale) * Matrix.CreateTranslation(Pos);

				//--- モデルを構成する各パーツの描画
				foreach ( ModelMesh mesh in Model.Meshes ) {
					//--- パーツの位置を決める行列
					Matrix meshWorld = m_Transforms[mesh.ParentBone.Index] * world;

					//--- メッシュに入っている各エフェクトに対して、カメラ情報を設定
					foreach ( BasicEffect effect in mesh.Effects ) {
						// With lighting disabled, the effects have their lighting turned off.
						if ( m_EnableLight ) {
							// EnableDefaultLighting resets the directional lights on every draw,
							// so custom directions have to be written after it, as below.
							effect.EnableDefaultLighting();
							if ( m_EnableLightDirection ) {
								effect.DirectionalLight0.Direction = m_LightDirection0;
								effect.DirectionalLight1.Direction = m_LightDirection1;
							}
						} else {
							effect.LightingEnabled = false;
						}
						if ( m_EnableAlpha ) {
							// Alpha comes from the base class and is written only while alpha is
							// enabled.
							effect.Alpha = Alpha;
						}
						effect.World = meshWorld;
						effect.View = camera.View;
						effect.Projection = camera.Projection;
					}

					//--- メッシュの描画
					mesh.Draw();
				}
			}
		}
		/// <summary>アルファ値を使うかどうか</summary>
		public void EnableAlpha( bool enable )
		{
			m_EnableAlpha = enable;
		}
		/// <summary>ライトを使うかどうか</summary>
		public void EnableLight( bool enable )
		{
			m_EnableLight = enable;
		}
		/// <summary>ライトの向きを設定</summary>
		public void SetLightDirection( Vector3 dir0, Vector3 dir1 )
		{
			// Setting a direction also turns lighting on.
			m_EnableLight = true;
			m_EnableLightDirection = true;
			m_LightDirection0 = dir0;
			m_LightDirection1 = dir1;
		}
		/// <summary>ライトの向きを解除</summary>
		public void ResetLightDirection()
		{
			m_EnableLightDirection = false;
			// This also turns lighting off, so Draw disables lighting on the effects until
			// EnableLight(true) or SetLightDirection is called.
			m_EnableLight = false;
		}
		/// <summary>最適化</summary>
		public virtual void Optimize()
		{
			m_OptimizeMatrix = Matrix.CreateRotationY(Rotation.Y) * Matrix.CreateScale(Scale) * Matrix.CreateTranslation(Pos);
			// Draw uses this snapshot instead of recomputing the matrix from Pos, Scale and
			// Rotation.Y.
			m_IsOptimize = true;
		}
	}
}
