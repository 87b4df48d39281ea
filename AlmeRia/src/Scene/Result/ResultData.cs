/*
 * Holds the outcome of a played stage: a 5×5 grid of stage elements, a matching 5×5 grid of field
 * elements, a table of 256 non-player object packages, and counters for achieved objects, fields
 * and time plus the elapsed minutes and seconds. The constructor builds both grids filled with
 * NONE and sets every counter to zero, so a new instance describes an empty board.
 */
using Hound.Scene;
using Hound.UI;

using AlmeRia.Scene.PlayGame;

namespace AlmeRia.Scene.Result
{
    /// <summary>
    /// リザルト情報
    /// </summary>
    class ResultData
    {
        /// <summary>
        /// ステージ配置情報
        /// </summary>
        public ELEMENT[][] elem;
        /// <summary>
        /// フィールド配置情報
        /// </summary>
        public FIELDELEMENT[][] fld;
        /// <summary>
        /// プレイヤー以外のオブジェクト配置情報
        /// </summary>
        public FldObjPackage[] obj;

        /// <summary>
        /// 達成オブジェクト数
        /// </summary>
        public int scObject;
        /// <summary>
        /// 達成フィールド数
        /// </summary>
        public int scField;
        /// <summary>
        /// 達成時間
        /// </summary>
        public int scTime;
        /// <summary>
        /// 経過時間(分)
        /// </summary>
        public int tmMinute;
        /// <summary>
        /// 経過時間(秒)
        /// </summary>
        public int tmSecond;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ResultData()
        {
            // Both grids are jagged arrays whose rows are allocated one by one in the loop below,
            // so valid indexes are elem[i][j] and fld[i][j] with i and j from 0 to 4.
            this.elem = new ELEMENT[5][];
            this.fld = new FIELDELEMENT[5][];
            for (int i = 0; i < 5; i++)
            {
                this.elem[i] = new ELEMENT[5];
                this.fld[i] = new FIELDELEMENT[5];
                for (int j = 0; j < 5; j++)
                {
                    this.elem[i][j] = ELEMENT.NONE;
                    this.fld[i][j] = FIELDELEMENT.NONE;
                }
            }
            // Only the 256 slots are allocated here; each keeps the default value of FldObjPackage
            // until something assigns it.
            this.obj = new FldObjPackage[256];

            this.scObject = 0;
            this.scField = 0;
            this.scTime = 0;
            this.tmMinute = 0;
            this.tmSecond = 0;
        }
    }
}
