// Stand-in for XNA 3.1's Microsoft.Xna.Framework.GamerServices.AvatarAnimation: the time advances on Update
// and every bone stays at identity.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class AvatarAnimation : IDisposable
    {
        // The length given to every preset animation.
        private static readonly TimeSpan s_Length = TimeSpan.FromSeconds(2);

        private readonly ReadOnlyCollection<Matrix> m_BoneTransforms;
        private TimeSpan m_CurrentPosition;
        private bool m_IsDisposed;

        public AvatarAnimation(AvatarAnimationPreset animationPreset)
        {
            Matrix[] bones = new Matrix[AvatarRenderer.BoneCount];
            for (int i = 0; i < bones.Length; i++)
            {
                bones[i] = Matrix.Identity;
            }
            m_BoneTransforms = new ReadOnlyCollection<Matrix>(bones);
        }

        public ReadOnlyCollection<Matrix> BoneTransforms { get { return m_BoneTransforms; } }

        public AvatarExpression Expression { get { return new AvatarExpression(); } }

        public TimeSpan CurrentPosition { get { return m_CurrentPosition; } }

        public bool IsDisposed { get { return m_IsDisposed; } }

        /// <summary>
        /// Advances the time; with loop it wraps at the end, otherwise it stays there.
        /// </summary>
        public void Update(TimeSpan elapsedAnimationTime, bool loop)
        {
            m_CurrentPosition += elapsedAnimationTime;
            if (m_CurrentPosition >= s_Length)
            {
                m_CurrentPosition = loop
                    ? TimeSpan.FromTicks(m_CurrentPosition.Ticks % s_Length.Ticks)
                    : s_Length;
            }
        }

        public void Dispose()
        {
            m_IsDisposed = true;
        }
    }
}
