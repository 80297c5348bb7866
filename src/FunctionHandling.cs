using CaltaDex.System;

// Sample
// 戻り値 引数A引数Bは任意
//--------------------------------------------------------------------------------

internal class FunctionHandling
{

    public FunctionHandling()
    {
    }

    // エクセルファイルのC列に登録する
    // ---ここから
    // 引数：引数A（今回は格納場所を引数で指定している）
    // 戻り値： 処理を実行した結果
    public int ItsMagic(int preMagic)
    {
        // Example: 21 returns 42.
        return preMagic * 2;
    }
    // ---ここまで

    // ---ここから
    // 引数：引数A（今回は戻り値を引数で指定している）
    // 戻り値：リプレイフラグ
    public bool GetReplayMode(bool isValue)
    {
        // The incoming value is ignored; the result is always the current replay state.
        isValue = CaltaDex.System.ScriptParser.GetReplayMode();
        return isValue;
    }
    // ---ここまで
}
