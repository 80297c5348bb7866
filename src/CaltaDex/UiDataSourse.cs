namespace CaltaDex
{
    /// <summary>
    /// UIを設置するためのデータ。The layout of one UI task as the screens read it, built by
    /// LoadDatabase from the <see cref="Uigis"/> row of the same task name.
    /// </summary>
    public class UiDataSourse
    {
        /// <summary>
        /// タスク名
        /// </summary>
        public string uigistaskname;

        /// <summary>
        /// 画像名
        /// </summary>
        public string uigismodulename;

        /// <summary>
        /// 表示位置X
        /// </summary>
        public float uigisdispX;

        /// <summary>
        /// 表示位置Y
        /// </summary>
        public float uigisdispY;

        /// <summary>
        /// 領域の幅
        /// </summary>
        public int uigisareawidth;

        /// <summary>
        /// 領域の高さ
        /// </summary>
        public int uigisareaheight;

        /// <summary>
        /// 表示するか
        /// </summary>
        public bool uigisvisible;

        /// <summary>
        /// 有効か
        /// </summary>
        public bool uigisenabled;

        /// <summary>
        /// ヘルプテキスト
        /// </summary>
        public string uigishelptext;

        /// <summary>
        /// カラーコード
        /// </summary>
        public string uigishpaddress;

        /// <summary>
        /// 初期値
        /// </summary>
        public int uigisinitialvalue;

        /// <summary>
        /// 初期位置X
        /// </summary>
        public float uigisinitialX;

        /// <summary>
        /// 初期位置Y
        /// </summary>
        public float uigisinitialY;

        /// <summary>
        /// 初期位置Z
        /// </summary>
        public float uigisinitialZ;

        /// <summary>
        /// 最大値
        /// </summary>
        public int uigismaxvalue;

        /// <summary>
        /// 最小値
        /// </summary>
        public int uigisminvalue;

        /// <summary>
        /// クリック時のシステム音
        /// </summary>
        public string uigissndclickfileName;

        /// <summary>
        /// カーソルが乗った時のシステム音
        /// </summary>
        public string uigissndcursorfilename;

        /// <summary>
        /// ボイスグループ
        /// </summary>
        public int voicegroupvalue;

        /// <summary>
        /// 最初のサンプルボイスの番号
        /// </summary>
        public int voicesamplenumber;

        /// <summary>
        /// サンプルボイスの数
        /// </summary>
        public int voicesamplevalue;

        /// <summary>
        /// Copies one stored layout row.
        /// </summary>
        /// <param name="row">The uigis row.</param>
        public UiDataSourse(Uigis row)
        {
            uigistaskname = row.task_name;
            uigismodulename = row.module_name;
            uigisdispX = row.disp_x;
            uigisdispY = row.disp_y;
            uigisareawidth = row.areawidth;
            uigisareaheight = row.areaheight;
            uigisvisible = row.visible;
            uigisenabled = row.enabled;
            uigishelptext = row.helptext;
            uigishpaddress = row.hpaddress;
            uigisinitialvalue = row.initial_value;
            uigisinitialX = row.initial_x;
            uigisinitialY = row.initial_y;
            uigisinitialZ = row.initial_z;
            uigismaxvalue = row.max_value;
            uigisminvalue = row.min_value;
            uigissndclickfileName = row.snd_click;
            uigissndcursorfilename = row.snd_cursor;
            voicegroupvalue = row.group_id;
            voicesamplenumber = row.sample_number;
            voicesamplevalue = row.sample_value;
        }
    }
}
