/*
 * Holds one animation as a flat list of per-bone keyframes and answers, for a bone and a time,
 * that bone's local matrix. OptimizeModel must run first: it groups key indices by bone in time
 * order, and GetBoneTransform returns false for every bone until then. GetBoneTransform
 * binary-searches that bone's keys for the pair around the time and blends them. It uses the
 * scale, rotation and translation split from Decompose when that has run, and a plain matrix blend
 * otherwise. Both caches hold indices into Keyframes, so the list must not be reordered or
 * extended after they are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GmLib.Graphics
{
    //-----------------------------------------------
    // アニメーションクリップクラス
    //  キーフレームの集まりと、その総再生時間
    //-----------------------------------------------
    public class AnimationClip
    {
        //-----------------------------------------------
        // 分解したキーの姿勢
        //-----------------------------------------------
        private struct KeyPose
        {
            public Vector3 Scale;           // 拡大
            public Quaternion Rotation;     // 回転
            public Vector3 Translation;     // 移動
        }

        //-----------------------------------------------
        // メンバ宣言
        //-----------------------------------------------
        private KeyPose[] m_KeyPoses;       // キーごとの分解済み姿勢(Keyframes と同じ並び、未分解なら null)
        private int[][] m_BoneKeys;         // ボーン番号ごとのキー番号(時間順、キーが無いボーンは null)

        //-----------------------------------------------
        // プロパティ
        //-----------------------------------------------
        public TimeSpan Totaltime { get; set; }         // 総再生時間
        public List<Keyframe> Keyframes { get; set; }   // キーフレーム

        //-----------------------------------------------
        // コンストラクタ
        //-----------------------------------------------
        public AnimationClip()
        {
            m_KeyPoses = null;
            m_BoneKeys = null;
            Totaltime = new TimeSpan();
            Keyframes = new List<Keyframe>();
        }

        //-----------------------------------------------
        // キー分解
        //  キーの行列を拡大・回転・移動に分けておき、補間を線形補間と球面線形補間で行う
        //  キーの行列は書き換えないので、何度呼んでも同じ結果になる
        //-----------------------------------------------
        public void Decompose()
        {
            // One pose per key, at the same index as in Keyframes; the array is filled completely
            // before it is stored, so m_KeyPoses is always either the old array or the whole new
            // one.
            KeyPose[] poses = new KeyPose[Keyframes.Count];
            for (int i = 0; i < Keyframes.Count; i++)
            {
                Keyframes[i].Transform.Decompose(out poses[i].Scale, out poses[i].Rotation, out poses[i].Translation);
            }
            m_KeyPoses = poses;
        }

        //-----------------------------------------------
        // モデルへの最適化
        //  キーをモデルのボーン番号ごとに振り分け、時間順に並べておく
        //  モデルに無いボーンのキーは使わない
        //-----------------------------------------------
        public void OptimizeModel(Model model)
        {
            int bonecount = model.Bones.Count;
            // A bone's list stays null when it has no key, so GetBoneTransform can tell a bone
            // with no keys from one with some.
            List<int>[] lists = new List<int>[bonecount];

            // 時間順(同じ時間なら元の並び)にキー番号を振り分ける
            foreach (int k in Enumerable.Range(0, Keyframes.Count).OrderBy(k => Keyframes[k].Time))
            {
                int bone = Keyframes[k].Bone;
                // Keys whose bone number is negative or at least Bones.Count are dropped here and
                // are never played.
                if (bone < 0 || bone >= bonecount)
                {
                    continue;
                }
                if (lists[bone] == null)
                {
                    lists[bone] = new List<int>();
                }
                lists[bone].Add(k);
            }

            int[][] bonekeys = new int[bonecount][];
            for (int i = 0; i < bonecount; i++)
            {
                bonekeys[i] = (lists[i] != null) ? lists[i].ToArray() : null;
            }
            m_BoneKeys = bonekeys;
        }

        //-----------------------------------------------
        // ボーンのローカル行列取得
        //  bone        : ボーン番号
        //  time        : クリップ先頭からの時間
        //  このクリップにそのボーンのキーが無ければ false
        //-----------------------------------------------
        internal Boolean GetBoneTransform(int bone, TimeSpan time, out Matrix transform)
        {
            int[][] bonekeys = m_BoneKeys;
            if (bonekeys == null || bone < 0 || bone >= bonekeys.Length || bonekeys[bone] == null)
            {
                transform = Matrix.Identity;
                return false;
            }
            int[] keys = bonekeys[bone];

            // time 以前で最後のキーを探す(全部 time より後なら最初のキー)
            int lo = 0;
            int hi = keys.Length - 1;
            // Finds the last key whose Time is at or before time; mid rounds up so lo always moves
            // and the loop ends. With key times 0, 10, 20 and time 15: mid 1 (10 ≤ 15) sets lo to
            // 1, then mid 2 (20 > 15) sets hi to 1, so lo is 1.
            while (lo < hi)
            {
                int mid = (lo + hi + 1) / 2;
                if (Keyframes[keys[mid]].Time <= time)
                {
                    lo = mid;
                }
                else
                {
                    hi = mid - 1;
                }
            }

            Keyframe key0 = Keyframes[keys[lo]];
            // 最初のキーより前、最後のキーより後、キーちょうどの時はそのキーの姿勢
            if (lo == keys.Length - 1 || key0.Time >= time)
            {
                transform = key0.Transform;
                return true;
            }

            // 前後のキーの間を補間する
            Keyframe key1 = Keyframes[keys[lo + 1]];
            // Here key0.Time < time < key1.Time, because lo is the last key at or before time, so
            // the divisor is never zero even with duplicate key times. In the example above (keys
            // at 10 and 20, time 15) amount is 5/10 = 0.5.
            float amount = (float)((double)(time - key0.Time).Ticks / (double)(key1.Time - key0.Time).Ticks);

            KeyPose[] poses = m_KeyPoses;
            if (poses != null)
            {
                KeyPose pose0 = poses[keys[lo]];
                KeyPose pose1 = poses[keys[lo + 1]];
                // The parts are recombined as scale, then rotation, then translation, since XNA's
                // row-vector matrices apply left to right.
                transform = Matrix.CreateScale(Vector3.Lerp(pose0.Scale, pose1.Scale, amount)) *
                            Matrix.CreateFromQuaternion(Quaternion.Slerp(pose0.Rotation, pose1.Rotation, amount)) *
                            Matrix.CreateTranslation(Vector3.Lerp(pose0.Translation, pose1.Translation, amount));
            }
            else
            {
                // 分解していないキーは行列のまま線形補間
                transform = Matrix.Lerp(key0.Transform, key1.Transform, amount);
            }
            return true;
        }
    }
}
