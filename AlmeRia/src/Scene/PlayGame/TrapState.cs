namespace AlmeRia.Scene.PlayGame
{
    /// <summary>
    /// 罠状態
    /// </summary>
    public enum TRAPSTATE
    {
        /// <summary>
        /// NONE is zero, so a default TRAPSTATE means no trap is set.
        /// </summary>
        NONE = 0,           // 未設置
        READY,              // 設置済み
        BOOT,               // 起動
    }
}
