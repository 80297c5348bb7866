/*
 * Declares the game's enums, most in the global namespace and a few inside CaltaDex. No member is
 * given an explicit value, so each enum numbers its members from zero in declaration order.
 * Inserting or reordering members therefore shifts the integer behind every later member, along
 * with any stored or serialized values.
 */
using System;

internal enum ButtonType
{
    Previous,
    Stop,
    Next,
    Volume,
    Mute,
}

public enum CharaIconType
{
    Claudia,
    Dora,
    Edna
}

public enum DayType
{
    Monday,
    Tuesday,
    Wednesday,
    Thursday,
    Friday,
    Saturday,
    Sunday,
}

public enum Extension
{
    Text,
    Binary,
    Data,
    Json,
    CSV,
}

public enum FacilityTextType
{
    Ishgalia,
    Store,
    Inn,
    Church,
    Laboratory,
    Arena,
}

internal enum MultiType
{
    Repeat,
    Playback,
}

public enum ObjectManagerType
{
    BackGround,
    Icon,
    Facility,
}

/// <summary>
/// The A members and the R members run in the same order, so each R member sits six above its A
/// partner: xPosA is 0 and xPosR is 6.
/// </summary>
internal enum OptonType
{
    xPosA,
    yPosA,
    alphaA,
    xScaleA,
    yScaleA,
    roundA,
    xPosR,
    yPosR,
    alphaR,
    xScaleR,
    yScaleR,
    roundR,
}

internal enum PlayType
{
    Play,
    Pause,
}

public enum RepeatType
{
    None,       // 繰り返さない
    All,        // すべて繰り返す
    Single      // 一つ繰り返す
}

public enum ScreenProcessType
{
    Default,
    PosAll,
    PosSp,
    PosSpAll,
    PosBg,
    PosBgAllTransition,
}

internal enum SliderType
{
    Music,
    Volume,
}

public enum SoundTableType 
{
    SE,
    SystemSE,
    AmbientSE
}

public enum TargetProcess
{
    ScreenAll,
    ScreenDisp,
    ScreenQuake,
    ScreenFlash,
    ScreenTrans,
}

internal enum TextType
{
    PanelTitle,
    PanelTime,
    PanelVolume,
}

internal enum ToggleType
{
    Shuffle,
}

/// <summary>
/// Master is 0 and CharVoice is 6.
/// </summary>
public enum VolumeType
{
    Master,   // マスター音量
    Bgm,      // BGM
    Se,       // SE
    SysSe,    // SYSTEM SE
    AmbSe,    // 環境音
    Voice,    // ボイス
    CharVoice // キャラクターボイス
}

public enum WeatherType
{
    Sunny,
    Cloudy,
    Rain,
}

namespace CaltaDex
{
    /// <summary>
    /// Marked Serializable; Max is the last member, with value 3.
    /// </summary>
    [Serializable]
    public enum CharaSetMode
    {
        None,
        Visual,
        Event,
        Max,
    }

    public enum GalleryMode
    {
        Visual,
        Event,
        BGM
    }

    public enum TaskGroup
    {
        Text,   // テキスト系タスク
        System, // システム系タスク
        Sound,  // サウンド系タスク
        Voice,  // ボイス系タスク
        Title,  // タイトル系タスク
    }
}
