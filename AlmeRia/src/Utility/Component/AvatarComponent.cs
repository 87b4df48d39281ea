/*
 * A drawable game component that owns one avatar's description, renderer and animation, advances
 * the animation on Update and draws it from a fixed camera. Both constructors go through Create
 * and then SetDefaultMatrix, so the renderer exists before its matrices are set. Update and Draw
 * do nothing while the description is invalid.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace AlmeRia.Utility.Component
{
    class AvatarComponent : DrawableGameComponent
    {
        AvatarDescription avatarDescription;
        AvatarRenderer avatarRenderer;
        AvatarAnimation avatarAnimation;
        bool animationLoop;

        public AvatarDescription Description { get { return avatarDescription; } }
        public AvatarRenderer Renderer { get { return avatarRenderer; } }
        public AvatarAnimation Animation { get { return avatarAnimation; } }
        public bool AnimationLoop { get { return animationLoop; } set { animationLoop = value; } }


        /// <summary>
        /// Its constructor gives the same defaults as the game-only constructor. The implicit
        /// parameterless struct constructor instead leaves avatar null, so Create picks a random
        /// avatar, and leaves effect and animloop false.
        /// </summary>
        public struct InitParam
        {
            public AvatarDescription avatar;
            public bool effect;
            public AvatarAnimationPreset anim;
            public bool animloop;

            public InitParam(AvatarDescription av)
            {
                avatar = av;
                effect = true;
                anim = AvatarAnimationPreset.Stand0;
                animloop = true;
            }
        }


        public AvatarComponent(Game game)
            : base(game)
        {
            Create(null, true, AvatarAnimationPreset.Stand0, true);
            SetDefaultMatrix();
        }
        public AvatarComponent(Game game, InitParam param) : base(game)
        {
            Create(param.avatar, param.effect, param.anim, param.animloop);
            SetDefaultMatrix();
        }
        void Create(AvatarDescription avatar, bool effect, AvatarAnimationPreset anim, bool animloop)
        {
            // A null description is replaced by a random avatar.
            avatarDescription = avatar != null ? avatar : AvatarDescription.CreateRandom();
            avatarRenderer = new AvatarRenderer(avatarDescription, effect);
            avatarAnimation = new AvatarAnimation(anim);
            animationLoop = animloop;
        }

        public override void Update(GameTime gameTime)
        {
            if (!avatarDescription.IsValid)
                return;

            // The animation advances only once the renderer has loaded, so until then it stays at
            // its first frame.
            if (avatarRenderer.IsLoaded)
            {
                avatarAnimation.Update(gameTime.ElapsedGameTime,
                                       animationLoop);
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!avatarDescription.IsValid)
                return;

            avatarRenderer.Draw(avatarAnimation.BoneTransforms,
                               avatarAnimation.Expression);

            base.Draw(gameTime);
        }

        public virtual void SetDefaultMatrix()
        {
            // Turns the avatar 180 degrees about Y. The camera below sits 3 units out on +Z at
            // height 1 and looks at height 1 above the origin.
            avatarRenderer.World = Matrix.CreateRotationY(MathHelper.ToRadians(180));
            // 45 degree field of view with a fixed 16:9 aspect, whatever the viewport, and clip
            // planes at 0.01 and 200.
            avatarRenderer.Projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), 16.0f / 9.0f, .01f, 200.0f);
            avatarRenderer.View = Matrix.CreateLookAt(new Vector3(0, 1, 3), new Vector3(0, 1, 0), Vector3.Up);
        }

        /// <summary>
        /// Disposes the old animation before replacing it. AnimationLoop is kept, and the new
        /// animation starts from its beginning.
        /// </summary>
        public virtual void ChangeAnimation(AvatarAnimationPreset anim)
        {
            if (!avatarAnimation.IsDisposed)
                avatarAnimation.Dispose();

            avatarAnimation = new AvatarAnimation(anim);
        }
    }
}
