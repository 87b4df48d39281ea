namespace AlmeRia.Utility.Graphics
{
    /// <summary>
    /// モデル用の定数
    /// </summary>
    static class MDLLAYER
    {
        /// <summary>
        /// アニメーションキャラ（プレイヤー）がEntryするモーションの数
        /// </summary>
        public const int M8_ANIMCHARA = 8;
    }
}
