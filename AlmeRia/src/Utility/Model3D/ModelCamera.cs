/*
 * Holds a camera at Pos with a fixed perspective projection, and rebuilds its view, facing
 * direction and frustum whenever it is aimed at a target or along a direction. Initialize must run
 * first, since the aiming methods combine View with the Projection it sets. Changing Pos alone
 * does not rebuild View.
 */
using System;

using Microsoft.Xna.Framework;

namespace AlmeRia.Utility.Model3D
{
	/// <summary>
	/// カメラ
	/// </summary>
	class ModelCamera
	{
		public Vector3 Pos { get; set; }
		public Vector3 Direction { get; private set; }
		public Matrix Projection { get; private set; }
		public Matrix View { get; private set; }
		public BoundingFrustum Frustum { get; private set; }

		public ModelCamera()
		{
		}
		public bool Initialize(int viewportWidth, int viewportHeight)
		{
			if(viewportWidth <= 0 || viewportHeight <= 0)
			{
				throw new Exception("invalid viewport param");
			}

			float aspect = (float)viewportWidth/(float)viewportHeight;
			// Uses a 45 degree vertical field of view and draws from 1 to 15000 units. A 1280×720
			// viewport gives an aspect of 1.78.
			Projection = Matrix.CreatePerspectiveFieldOfView(
				MathHelper.ToRadians(45.0f), aspect, 1.0f, 15000.0f);
			Pos = Vector3.Zero;
			View = Matrix.Identity;
			Frustum = null;

			return true;
		}

		public void SetTarget(Vector3 target)
		{
			View = Matrix.CreateLookAt(Pos, target, Vector3.Up);
			Direction = Vector3.Normalize(target-Pos);
			Frustum = new BoundingFrustum(View*Projection);
		}
		public void SetDirection(Vector3 direction)
		{
			Vector3 target = Pos + direction;
			View = Matrix.CreateLookAt(Pos, target, Vector3.Up);
			Direction = Vector3.Normalize(direction);
			Frustum = new BoundingFrustum(View*Projection);
		}
	}
}
