namespace CaltaDex
{
    /// <summary>
    /// アドベンチャー用DB設定
    /// Sets up the database tables that only the adventure part reads, which
    /// DataBaseHolder.Init leaves out.
    /// </summary>
    public class SetAdventureDatabase
    {
        /// <summary>
        /// 各種DB設定
        /// </summary>
        public void Set()
        {
            DataBaseHolder holder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            holder.SetupEasing();
            holder.SetupVoice();
        }
    }
}
