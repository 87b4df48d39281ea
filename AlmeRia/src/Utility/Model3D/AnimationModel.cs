/*
 * Plays skeletal animation on a skinned model and builds the skinning matrices its effects draw
 * with. Animations are registered by name with EntryAnimation; SetAnimation or ChangeAnimation
 * then picks one, resets its time and snapshots the current pose. Each Update has AnimationPlayer
 * sample the clip into m_CurTransforms and advances time scaled by PlaySpeed. BoneTransforms then
 * blends from the snapshot to the sampled pose over 125 ms and multiplies by each skinned bone's
 * inverse bind pose into m_Bones, which Draw passes to the shader. Initialize has to come first,
 * since the later steps use the player, dictionary and arrays it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GmLib.Graphics;

namespace AlmeRia.Utility.Model3D
{
    //-----------------------------------------------
    // アニメーション付モデルクラス
    //-----------------------------------------------
    class AnimationModel : ModelBase
    {
        //-----------------------------------------------
        // メンバ宣言
        //-----------------------------------------------
        private AnimationPlayer m_AnimationPlayer;
        /// <summary>
        /// Maps names to AnimationData taken from model Tags; only the first clip of each entry is
        /// processed and played.
        /// </summary>
        private Dictionary<String, AnimationData> m_AnimationDataList;
        /// <summary>
        /// Clip now playing; null until SetAnimation, and while null Update does nothing.
        /// </summary>
        private AnimationClip m_AnimationClip;
        private TimeSpan m_AnimationTime;
        private String m_CurrentAnimation;

        /// <summary>
        /// Skinning matrices indexed by position in the model Tag's SkinAttachData list, not by
        /// model bone index; GetBoneTransform and SetBoneTransform translate between the two.
        /// </summary>
        protected Matrix[] m_Bones;
        private Matrix[] m_CurTransforms;   // アニメーションレイヤーで合算されたマトリックス配列
        /// <summary>
        /// Snapshot taken by the last SetAnimation; it is the starting pose of the blend.
        /// </summary>
        private Matrix[] m_OldTransforms;   // アニメーション更新前のマトリックス配列

        private TimeSpan m_LerpTime;        // 姿勢補間用の経過時間

        private Boolean m_KeyDecmDefault;   // 分解オプションのデフォルト値

        //-----------------------------------------------
        // プロパティ
        //-----------------------------------------------
        public TimeSpan AnimationTime { get { return m_AnimationTime; } }
        /// <summary>
        /// Copied from the player on each Update that has a clip; true before any animation has
        /// played.
        /// </summary>
        public Boolean IsEnd { get; private set; }
        /// <summary>
        /// Scales only animation time; the pose blend in m_LerpTime runs on unscaled time.
        /// </summary>
        public float PlaySpeed { get; set; }        // プレイ速度
        public float PlayAmount         // そのアニメの総再生時間によって、プレイヤーがクランプする時のみ使える
        {
            get
            {
                float amount = 0.0f;
                if (m_AnimationClip != null)
                {
                    // Example: a 2000 ms clip at 2500 ms gives 500 / 2000 = 0.25; when not looping
                    // and past 2000 ms the check below forces 1.0 instead.
                    float current = (float)(m_AnimationTime.TotalMilliseconds % m_AnimationClip.Totaltime.TotalMilliseconds);
                    amount = current / (float)m_AnimationClip.Totaltime.TotalMilliseconds;
                    amount = MathHelper.Clamp(amount, 0.0f, 1.0f);

                    if ( !m_AnimationPlayer.IsLoop && m_AnimationTime > m_AnimationClip.Totaltime)
                    {
                        amount = 1.0f;
                    }
                }
                return amount;
            }
        }
        // ボーンの姿勢補間可能な時間、アニメ切り替えからこの時間経つまで、姿勢補間される
        private readonly TimeSpan LERPTIME = new TimeSpan(0, 0, 0, 0, 125);

        //-----------------------------------------------
        // コンストラクタ
        //-----------------------------------------------
        public AnimationModel()
        {
            m_AnimationPlayer = null;
            m_AnimationDataList = null;
            m_AnimationClip = null;
            m_AnimationTime = new TimeSpan();
            m_CurrentAnimation = null;
            m_Bones = null;
            m_CurTransforms = null;
            m_OldTransforms = null;
            m_LerpTime = new TimeSpan();
            m_KeyDecmDefault = true;

            IsEnd = true;
            PlaySpeed = 1.0f;
        }

        //-----------------------------------------------
        // 初期化処理
        //-----------------------------------------------
        public override Boolean Initialize(Model mdl)
        {
            // Defaults: keys are decomposed on entry and the dictionary is sized for one
            // animation.
            return Initialize(mdl, true, 1);
        }

        //-----------------------------------------------
        // 初期化処理(オプション付)
        //  decompose   : デフォルトのキーを分解するかどうか
        //  maxEntryAnim: アニメをEntryする最大数の予想数
        //-----------------------------------------------
        public virtual Boolean Initialize(Model mdl, Boolean decompose, int maxEntryAnim)
        {
            if (!base.Initialize(mdl))
            {
                throw new Exception("model data is null");
            }

            // Running Initialize again drops every registered animation and the current one.
            m_AnimationPlayer = new AnimationPlayer(mdl);
            m_AnimationDataList = new Dictionary<String, AnimationData>(maxEntryAnim);
            m_AnimationClip = null;
            m_AnimationTime = new TimeSpan();
            m_CurrentAnimation = null;
            // All three arrays are sized by model bone count; m_OldTransforms holds default values
            // until the first SetAnimation copies into it.
            m_Bones = new Matrix[mdl.Bones.Count];
            m_CurTransforms = new Matrix[mdl.Bones.Count];
            m_OldTransforms = new Matrix[mdl.Bones.Count];

            // ボーンの初期状態をコピーしておく
            mdl.CopyAbsoluteBoneTransformsTo(m_CurTransforms);
            // Until an animation is set the bones hold this initial pose, so a draw before then
            // still places the meshes.
            BoneTransforms();

            // キーの分解オプション付け加え
            m_KeyDecmDefault = decompose;

            return true;
        }

        //-----------------------------------------------
        // 解放処理
        //-----------------------------------------------
        public override void Destroy()
        {
            // Drops references only; Initialize must run again before EntryAnimation or
            // SetAnimation, as both use the dictionary.
            m_AnimationPlayer = null;
            m_AnimationDataList.Clear();
            m_AnimationDataList = null;
            m_AnimationClip = null;
            m_CurrentAnimation = null;
            m_Bones = null;
            m_CurTransforms = null;
            m_OldTransforms = null;
        }

        //-----------------------------------------------
        // 更新処理
        //-----------------------------------------------
        public override void Update(GameTime gametime)
        {
            // ボーン更新、姿勢加算
            if (m_AnimationPlayer != null && m_AnimationClip != null)
            {
                // The pose is sampled at the time reached last frame, before this frame's elapsed
                // time is added, so the first Update after SetAnimation samples time zero.
                m_AnimationPlayer.Update(m_AnimationClip, ref m_AnimationTime, m_CurTransforms);

                // モデルのプレイ速度を適用して、経過時間を加算
                TimeSpan elapsed = new TimeSpan((long)(gametime.ElapsedGameTime.Ticks * PlaySpeed));
                m_AnimationTime += elapsed;

                // アニメーションが最後まで行ったかどうか
                IsEnd = m_AnimationPlayer.IsEnd;

                // 姿勢補間を行う時間更新
                m_LerpTime += gametime.ElapsedGameTime;

                // 姿勢補間したボーン行列を作成
                BoneTransforms();
            }
        }

        //-----------------------------------------------
        // 描画処理
        //-----------------------------------------------
        public override void Draw(ModelCamera camera)
        {
            if (Model != null && Visible)
            {
                Matrix world = Matrix.CreateRotationY(Rotation.Y) *
                               Matrix.CreateScale(Scale) *
                               Matrix.CreateTranslation(Pos);
                Matrix world_view_projection = world * camera.View * camera.Projection;

                // ボーン構造にのっとりつつメッシュを適切に配置して描画します。
                foreach (ModelMesh mesh in Model.Meshes)
                {
                    foreach (Effect effect in mesh.Effects)
                    {
                        effect.Parameters["Bones"].SetValue(m_Bones);
                        effect.Parameters["WVP"].SetValue(world_view_projection);
                        effect.Parameters["Alpha"].SetValue(Alpha);
                    }

                    mesh.Draw();
                }
            }
        }

        //-----------------------------------------------
        // ボーン姿勢補間
        //-----------------------------------------------
        private void BoneTransforms()
        {
            // アニメーションを実行中ではないなら
            if (m_AnimationClip == null || m_AnimationPlayer == null)
            {
                // Without a clip the bones take the model's absolute bone transforms; Initialize
                // relies on this path to give Draw a usable pose.
                Model.CopyAbsoluteBoneTransformsTo(m_Bones);
                return;
            }

            // 姿勢補間割合を求める
            float amount = (float)m_LerpTime.TotalMilliseconds / (float)LERPTIME.TotalMilliseconds;
            // Example: 62.5 ms after SetAnimation the factor is 0.5, a halfway mix; from 125 ms on
            // it is clamped to 1 and only the newly sampled pose is used.
            amount = MathHelper.Clamp(amount, 0.0f, 1.0f);

            // 骨のデータごとに傾き行列を作る
            List<SkinAttachData> attachDataList = (List<SkinAttachData>)Model.Tag;
            // Model.Tag must hold a List<SkinAttachData>, or the cast throws; each entry's index
            // selects the model bone, while i picks the slot in m_Bones.
            for (int i = 0; i < attachDataList.Count; i++)
            {
                // アニメによって求められたマトリックスを姿勢補間する
                Matrix m = Matrix.Lerp(m_OldTransforms[attachDataList[i].index],
                                       m_CurTransforms[attachDataList[i].index],
                                       amount);

                // Inverse bind pose first, then the blended absolute transform, giving the matrix
                // the shader applies to vertices bound to that bone.
                m_Bones[i] = attachDataList[i].inverseBindPose * m;
            }
        }

        //-----------------------------------------------
        // ボーン行列取得
        //-----------------------------------------------
        public Matrix GetBoneTransform(String bonename)
        {
            List<SkinAttachData> attachDataList = (List<SkinAttachData>)Model.Tag;
            int boneindex = Model.Bones[bonename].Index;

            for (int i = 0; i < attachDataList.Count; i++)
            {
                if (boneindex == attachDataList[i].index)
                {
                    // Returns the skinning matrix (inverse bind pose times pose), not the bone's
                    // absolute transform alone.
                    return m_Bones[i];
                }
            }
            // Reached when the bone exists in the model but is not one of the skinned bones listed
            // in the Tag.
            throw new Exception("指定したボーンがみつからない : " + bonename);
        }

        //-----------------------------------------------
        // ボーン行列セット
        //-----------------------------------------------
        public void SetBoneTransform(String bonename, Matrix transform)
        {
            List<SkinAttachData> attachDataList = (List<SkinAttachData>)Model.Tag;
            int boneindex = Model.Bones[bonename].Index;

            for (int i = 0; i < attachDataList.Count; i++)
            {
                if (boneindex == attachDataList[i].index)
                {
                    // The next BoneTransforms overwrites this slot, so while a clip is playing the
                    // value lasts only until the next Update; set it after Update and before Draw.
                    m_Bones[i] = transform;
                    return;
                }
            }
            throw new Exception("指定したボーンがみつからない : " + bonename);
        }

        //-----------------------------------------------
        // アニメエントリー
        //  animname    : このアニメに付ける名前
        //  animfile    : アニメを含んでいるモデルデータ
        //-----------------------------------------------
        public Boolean EntryAnimation(String animname, Model animfile)
        {
            // Uses the decompose default given to Initialize.
            return EntryAnimation(animname, animfile, m_KeyDecmDefault);
        }

        //-----------------------------------------------
        // アニメエントリー(オプション付)
        //  animname    : このアニメに付ける名前
        //  animfile    : アニメを含んでいるモデルデータ
        //  decompose   : このアニメをキー分解(行列→ベクトル)するかどうか
        //-----------------------------------------------
        public Boolean EntryAnimation(String animname, Model animfile, Boolean decompose)
        {
            // アニメーションデータをモデルから取り出す
            AnimationData animdata = animfile.Tag as AnimationData;
            // Throws when animfile's Tag holds no AnimationData.
            if (animdata == null)
            {
                throw new Exception("This file does not contain a AnimationData tag.");
            }

            // 既に同じ名前が登録されていないかチェック
            if (m_AnimationDataList.ContainsKey(animname))
            {
                // A duplicate name throws instead of replacing the earlier entry.
                throw new Exception("this animation name already entry : " + animname);
            }

            // アニメーションデータを加工していく
            foreach (KeyValuePair<String, AnimationClip> pair in animdata.AnimationClips)
            {
                // キーを分解する場合は先に行う
                if (decompose)
                {
                    pair.Value.Decompose();
                }
                // アニメーションのキーの再設定
                pair.Value.OptimizeModel(Model);
                // Only the first clip in AnimationClips is processed, matching SetAnimation, which
                // plays only the first one.
                break;
            }

            // 探しやすい様にアニメーション名と紐付けて登録
            m_AnimationDataList.Add(animname, animdata);
            return true;
        }

        //-----------------------------------------------
        // アニメーションセット
        //-----------------------------------------------
        public Boolean SetAnimation(String animname)
        {
            return SetAnimation(animname, true);
        }

        public Boolean SetAnimation(String animname, Boolean isLoop)
        {
            if (Model == null || m_AnimationPlayer == null)
            {
                // Throws before Initialize, or after Destroy, where m_AnimationPlayer is null.
                throw new Exception("this data is not initialize");
            }
            // アニメが検索される
            if (!m_AnimationDataList.ContainsKey(animname))
            {
                throw new Exception("set animation failed, not contains key : " + animname);
            }

            // 一時データのアニメーションに登録されているアニメを着せ換える
            AnimationData animdata = m_AnimationDataList[animname];
            foreach (KeyValuePair<string, AnimationClip> pair in animdata.AnimationClips)
            {
                m_AnimationClip = pair.Value;
                break;
            }

            // プレイヤーにアニメーションを着せ換え、ループのセットを行い、時間はリセット
            m_AnimationPlayer.IsLoop = isLoop;
            // Time restarts even when the same name is set again; ChangeAnimation is the variant
            // that skips a repeat. The pose copied into m_OldTransforms below is the last one
            // sampled from the previous clip, or the initial pose, and resetting m_LerpTime makes
            // the next BoneTransforms start from it.
            m_AnimationTime = new TimeSpan();

            // アニメーション名を記憶
            m_CurrentAnimation = animname;

            // 姿勢補間のためにマトリックス配列の内容を更新
            Array.Copy(m_CurTransforms, m_OldTransforms, Model.Bones.Count);

            // 姿勢補間の経過時間を0にする
            m_LerpTime = new TimeSpan();

            return true;
        }

        //-----------------------------------------------
        // アニメ切り替え
        //-----------------------------------------------
        public Boolean ChangeAnimation(String animname)
        {
            return ChangeAnimation(animname, true);
        }

        public Boolean ChangeAnimation(String animname, Boolean isLoop)
        {
            // Returns false without restarting when animname is already current, so calling this
            // every frame with one name keeps the clip playing without re-blending; SetAnimation
            // itself only returns true or throws.
            if (m_CurrentAnimation != animname)
            {
                if (SetAnimation(animname, isLoop))
                {
                    return true;
                }
            }
            return false;
        }

        //-----------------------------------------------
        // 再生中のアニメ取得
        //-----------------------------------------------
        public String GetAnimation()
        {
            // Null until the first SetAnimation and after Destroy.
            return m_CurrentAnimation;
        }
    }
}
