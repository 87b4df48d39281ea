using System;
using System.Linq;
using AlmeRia.Utility.Model3D;
using GmLib.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace AlmeRia.Tests
{
    public class AnimationTests
    {
        /// <summary>One frame of the game loop, 1/60 s.</summary>
        private static readonly GameTime Frame = Step(TimeSpan.FromTicks(166667));

        private static GameTime Step(TimeSpan elapsed)
        {
            return new GameTime(TimeSpan.Zero, elapsed, TimeSpan.Zero, elapsed);
        }

        /// <summary>The player's body playing one of its one-second motions, as GamePlayer enters them.</summary>
        private static AnimationModel Player(string motion, bool loop)
        {
            ContentManager content = new ContentManager(new GameServiceContainer(), "Content");
            AnimationModel model = new AnimationModel();
            model.Initialize(content.Load<Model>("Model/Chara/player/player_body"), false, 8);
            model.EntryAnimation(motion, content.Load<Model>("Model/Chara/player/player_" + motion));
            model.SetAnimation(motion, loop);
            return model;
        }

        [Fact]
        public void OneShotClipEndsAtItsLengthWithPlayAmountOne()
        {
            AnimationModel model = Player("trap", false);
            for (int i = 0; i < 30; i++)
            {
                model.Update(Frame);
            }
            Assert.Equal(0.5f, model.PlayAmount, 2);
            for (int i = 30; i < 60; i++)
            {
                model.Update(Frame);
            }
            Assert.False(model.IsEnd);
            // The 61st frame samples the clip at one second.
            model.Update(Frame);
            Assert.True(model.IsEnd);
            Assert.Equal(1f, model.PlayAmount);
        }

        [Fact]
        public void LoopingClipWrapsToItsStart()
        {
            AnimationModel model = Player("walk", true);
            for (int i = 0; i < 75; i++)
            {
                model.Update(Frame);
            }
            Assert.False(model.IsEnd);
            Assert.Equal(250.0, model.AnimationTime.TotalMilliseconds, 0);
            Assert.Equal(0.25f, model.PlayAmount, 2);
        }

        [Fact]
        public void KeyedClipMovesChildBoneThroughItsParent()
        {
            ContentManager content = new ContentManager(new GameServiceContainer(), "Content");
            Model body = content.Load<Model>("Model/Chara/player/player_body");
            Model walk = content.Load<Model>("Model/Chara/player/player_walk");
            // The root (bone 0) turns a quarter about Y and moves 100 along X over the second;
            // Bone02 (bone 1, its child) sits 10 along X from it.
            AnimationClip clip = ((AnimationData)walk.Tag).AnimationClips.Values.First();
            clip.Keyframes.Add(new Keyframe { Bone = 0, Time = TimeSpan.Zero, Transform = Matrix.Identity });
            clip.Keyframes.Add(new Keyframe { Bone = 0, Time = TimeSpan.FromSeconds(1), Transform = Matrix.CreateRotationY(MathHelper.PiOver2) * Matrix.CreateTranslation(100, 0, 0) });
            clip.Keyframes.Add(new Keyframe { Bone = 1, Time = TimeSpan.Zero, Transform = Matrix.CreateTranslation(10, 0, 0) });

            // A first character enters the clip; the next enters the same cached clip again, as
            // every enemy does.
            AnimationModel other = new AnimationModel();
            other.Initialize(body);
            other.EntryAnimation("walk", walk);
            AnimationModel model = new AnimationModel();
            model.Initialize(body);
            model.EntryAnimation("walk", walk);
            model.SetAnimation("walk", false);

            GameTime quarter = Step(TimeSpan.FromMilliseconds(250));
            for (int i = 0; i < 3; i++)
            {
                model.Update(quarter);
            }
            // Half way: the root turned 45 degrees and moved 50.
            Matrix bone = model.GetBoneTransform("Bone02");
            Assert.Equal(50f + 7.071f, bone.M41, 2);
            Assert.Equal(-7.071f, bone.M43, 2);
            for (int i = 0; i < 3; i++)
            {
                model.Update(quarter);
            }
            // Past the end the last pose holds: (10, 0, 0) turned to (0, 0, -10), then moved 100.
            bone = model.GetBoneTransform("Bone02");
            Assert.Equal(100f, bone.M41, 3);
            Assert.Equal(0f, bone.M42, 3);
            Assert.Equal(-10f, bone.M43, 3);
        }
    }
}
