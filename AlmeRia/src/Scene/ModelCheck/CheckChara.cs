/*
 * Wraps an AnimationModel as a game object whose 2D Pos maps onto the model's X and Z, and keeps a
 * bounding sphere centered on the model when Pos is set. Initialize must run before the
 * properties, Update or Draw, because it creates the model; it also multiplies the model's scale
 * by 1.5 and the sphere radius from 30 to 45.
 */
using Microsoft.Xna.Framework;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.ModelCheck {
	class CheckChara : PlayGame.IGameObject {
		public AnimationModel AnimModel;
		public BoundingSphere Collision;
		public Vector2 Pos {
			get { return new Vector2( AnimModel.Pos.X, AnimModel.Pos.Z ); }
			set {
				AnimModel.Pos = new Vector3( value.X, AnimModel.Pos.Y, value.Y );
				this.Collision.Center = AnimModel.Pos;
			}
		}
		public float Angle {
			get { return AnimModel.Rotation.Y; }
			// Setting Angle replaces the whole rotation, so any X or Z rotation is reset to zero.
			set { AnimModel.Rotation = new Vector3( 0.0f, value, 0.0f ); }
		}
		public float Scale {
			get { return AnimModel.Scale.X; }
			set { AnimModel.Scale = new Vector3( value ); }
		}

		public bool Initialize( PlayGame.GameObjectInitParam param ) {
			AnimModel = new AnimationModel();
			Collision = new BoundingSphere();
			Collision.Radius = 30;

			this.AnimModel.Scale *= 1.5f;
			this.Collision.Radius *= 1.5f;

			return true;
		}

		public void Destroy() {

		}

		public bool Update( GameTime gametime ) {
			AnimModel.Update( gametime );
			return true;
		}

		public void Draw( ModelCamera camera ) {
			AnimModel.Draw( camera );
		}
	}
}
