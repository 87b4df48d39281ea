/*
 * Loads a second PlayerModel with a "rotate" animation and attaches it to the player each frame.
 * After advancing its own animation, it multiplies its Bone01 transform by the player's Bone02
 * transform and copies the player's rotation, scale and position. GamePlayer calls Update after
 * the player's own model has updated, and sets PlaySpeed and draw parameters through the public
 * model field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using AlmeRia.Utility;
using AlmeRia.Utility.Model3D;

namespace AlmeRia.Scene.PlayGame
{
	internal class PlayerZenmai
	{
		public PlayerModel model;

		public void Initialize(ContentManager cont)
		{
			this.model = new PlayerModel();
			this.model.Initialize(
				cont.Load<Microsoft.Xna.Framework.Graphics.Model>("Model/Chara/player/zenmai_body"),
				true, 1
			);
			this.model.EntryAnimation(
				"rotate",
				cont.Load<Microsoft.Xna.Framework.Graphics.Model>("Model/Chara/player/zenmai_anim")
			);
			this.model.SetAnimation("rotate");
		}
		public void Destroy()
		{
			this.model.Destroy();
			this.model = null;
		}

		public void Update(GameTime gametime, AnimationModel player)
		{
			this.model.Update(gametime);
			Matrix zbm = this.model.GetBoneTransform("Bone01");
			Matrix pbm = player.GetBoneTransform("Bone02");
			// Multiplying by the player's Bone02 makes Bone01 follow that bone on top of its own
			// rotation.
			this.model.SetBoneTransform("Bone01", zbm*pbm);
			this.model.Rotation = player.Rotation;
			this.model.Scale = player.Scale;
			this.model.Pos = player.Pos;
		}
		public void Draw(ModelCamera camera)
		{
			this.model.Draw(camera);
		}
	}
}
