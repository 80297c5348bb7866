/*
 * Builds the lock-flag array for the save/load screen, sized from the slot grid of the
 * sl_area_saveloadvalue UI entry and filled with false.
 */
using CaltaDex.UI;

namespace CaltaDex.System
{
    /// <summary>
    /// セーブロード管理
    /// </summary>
    public class LoadUtility
    {
        public LoadUtility()
        {
        }

        /// <summary>
        /// ユーザーセーブデータロック情報の読み込み
        /// </summary>
        /// <param name="loadPage">現在のロードページ番号</param>
        /// <param name="lockflag">ロックありの場合はfalse</param>
        public static void Load_UserSaveDataLock(int loadPage, ref bool[] lockflag)
        {
            LoadDatabase loadData = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
            var loadDatauiData = loadData.GetUigis("sl_area_saveloadvalue");
            // The slot count is the product of the entry's two values, e.g. 4 and 3 give 12 flags;
            // the caller's array reference is replaced with a new array, not resized.
            int slotmax = loadDatauiData.uigismaxvalue * loadDatauiData.uigisminvalue;
            lockflag = new bool[slotmax];
            for (int i = 0; i < slotmax; i++)
            {
                lockflag[i] = false;
            }
        }
    }
}
