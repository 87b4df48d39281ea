/*
 * A plane that, on each Draw, turns about the vertical axis toward the camera position, then is
 * scaled and moved to Pos.
 */
using System;
using Microsoft.Xna.Framework;
using AlmeRia.Utility.Primitive3D;

namespace AlmeRia.Utility.Model3D
{
	/// <summary>
	/// ビルボード
	/// </summary>
	class BillBoard : PrimitivePlane
	{
		public Vector3 Pos { get; set; }
		public float Scale { get; set; }

		public override void Update(GameTime gametime)
		{
		}
		public override void Draw(ModelCamera camera)
		{
			CalcWorld(camera.Pos);
			base.Draw(camera);
		}
		private void CalcWorld(Vector3 campos)
		{
			Matrix rotmat = Matrix.Identity;
			Vector3 d = campos - Pos;
			// Yaw toward the camera: a camera along +Z from Pos gives 0, one along +X gives π/2.
			float rot = (float)Math.Atan2(d.X, d.Z);
			rotmat = Matrix.CreateRotationY(rot);
			World = rotmat * 
					 Matrix.CreateScale(Scale)
					* Matrix.CreateTranslation(Pos);
		}
	}
}
