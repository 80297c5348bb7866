namespace CaltaDex.UI
{
    /// <summary>
    /// システム効果音の種類. Passed to AudioManager as the system SE channel (cast to int).
    /// </summary>
    public enum SystemSeCategory
    {
        SYSTEM,     // システム画面の効果音
    }
}
