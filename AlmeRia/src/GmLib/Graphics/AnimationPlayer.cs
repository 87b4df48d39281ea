/*
 * Turns one clip and a playback time into absolute matrices for every bone of the model given at
 * construction. Update first settles the time: it wraps it when looping, and clamps it and sets
 * IsEnd when not. Then it walks the bones in index order. Each bone's local matrix comes from the
 * clip, or from the model's own bone when the clip has no key for it, and is multiplied by the
 * parent's absolute matrix, which is already computed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GmLib.Graphics
{
    //-----------------------------------------------
    // アニメーションプレイヤークラス
    //  クリップをある時間で再生し、モデルのボーンの絶対行列を求める
    //-----------------------------------------------
    public class AnimationPlayer
    {
        //-----------------------------------------------
        // メンバ宣言
        //-----------------------------------------------
        private Model m_Model;              // ボーン構造を持つモデル

        //-----------------------------------------------
        // プロパティ
        //-----------------------------------------------
        public Boolean IsLoop { get; set; }         // ループ再生するかどうか
        public Boolean IsEnd { get; private set; }  // ループしないクリップが最後まで行ったかどうか

        //-----------------------------------------------
        // コンストラクタ
        //-----------------------------------------------
        public AnimationPlayer(Model model)
        {
            m_Model = model;
            IsLoop = true;
            IsEnd = false;
        }

        //-----------------------------------------------
        // 更新処理
        //  clip        : 再生するクリップ
        //  time        : クリップ先頭からの時間(ループ時は総再生時間で巻き戻される)
        //  transforms  : ボーン番号ごとの絶対行列を受け取る配列
        //-----------------------------------------------
        public void Update(AnimationClip clip, ref TimeSpan time, Matrix[] transforms)
        {
            // 再生する時間を決める
            TimeSpan current;
            if (IsLoop)
            {
                // ループ時は総再生時間で巻き戻す
                if (clip.Totaltime.Ticks > 0 && time >= clip.Totaltime)
                {
                    // The time is wrapped through ref so the caller's clock stays inside the clip:
                    // with Totaltime 2 s and time 5 s it becomes 1 s. A zero-length clip is never
                    // wrapped, which avoids a modulo by zero.
                    time = new TimeSpan(time.Ticks % clip.Totaltime.Ticks);
                }
                current = time;
                IsEnd = false;
            }
            else
            {
                // ループしない時は最後の姿勢のまま止める
                IsEnd = (time >= clip.Totaltime);
                // Past the end the pose is taken at Totaltime, where GetBoneTransform returns each
                // bone's last key.
                current = IsEnd ? clip.Totaltime : time;
            }

            // ボーンごとにローカル行列を求め、親の絶対行列を掛ける
            // (ボーンは親が子より前に並んでいるので、親の絶対行列は先に求まっている)
            ModelBoneCollection bones = m_Model.Bones;
            for (int i = 0; i < bones.Count; i++)
            {
                Matrix local;
                if (!clip.GetBoneTransform(i, current, out local))
                {
                    // キーの無いボーンはモデルのままの姿勢
                    local = bones[i].Transform;
                }

                ModelBone parent = bones[i].Parent;
                // transforms must hold at least Bones.Count entries; local times parent applies
                // the bone's own transform before its parent's.
                transforms[i] = (parent != null) ? local * transforms[parent.Index] : local;
            }
        }
    }
}
