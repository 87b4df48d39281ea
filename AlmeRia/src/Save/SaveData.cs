using System;

namespace AlmeRia.Save
{
    /// <summary>
    /// セーブデータ クラス
    /// </summary>
    public class SaveData
    {
        /// <summary>
        /// ステージが解放されているか
        /// index -> stagenumber
        /// </summary>
        public bool[] OpenStage = new bool[9];

        /// <summary>
        /// Nine entries, one for each stage as in OpenStage; every element is null until it is
        /// filled in.
        /// </summary>
        public ScoreData[] RankData = new ScoreData[9];

        public SaveData()
        {
        }
    }
    /// <summary>
    /// ランキング情報の表示管理
    /// </summary>
    public class ScoreData
    {
        public Int64 Score;
        public int MaxSS;
        public String GamerName;
    }
}
