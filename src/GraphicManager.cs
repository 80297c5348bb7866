/*
 * Tracks what the engine shows and plays: the background and character sprite slots on screen, a
 * capped list of past dialogue lines, and the current BGM settings. SetCgCurrentValue turns each
 * display command into entries of one list. Screen-type strings such as "PosBg", "PosSp",
 * "PosAll", a slot name or "A|B" decide which entries are added, replaced or removed. Helper
 * methods first stage values in private fields, and RegisterCgCurrentValue then reads those
 * fields, so each staging call must run before the register call. SetBackLogData numbers each
 * spoken line and adds it to the backlog, and SetBgmValue fills a serializable BgmValue from the
 * request and from the music database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaltaDex;
using UnityEngine;

/// <summary>
/// CG/吹き出しの描画に関わるクラス
/// </summary>
[Serializable]
public class SetCgCurrentValue
{
    /// <summary>
    /// Each entry describes one thing on screen and is keyed by its CgPositionSp: a sprite slot
    /// name for sprites, or "SpNon" for a background. Because RegisterCgCurrentValue matches on
    /// that key, the list holds at most one background. Unity serializes this private field because
    /// of SerializeField.
    /// </summary>
    [UnityEngine.SerializeField]
    private List<CgCurrentValue> cgCurrentValueList;
    private List<string> checkName = new List<string>();
    private Dictionary<string, string> Ingames = new Dictionary<string, string>();
    /// <summary>
    /// These staging fields (position, slot, CG name and face) are written by SetPositionInfo and
    /// SetParameters and read back by every RegisterCgCurrentValue call in this class, so they must
    /// be set first.
    /// </summary>
    private string cgPosition = string.Empty;
    private string cgPositionSp = string.Empty;
    private string cgName = string.Empty;
    private string faceName = string.Empty;
    /// <summary>
    /// The character name is filled from the stand root path for sprites and set to empty for
    /// backgrounds. RemoveSpriteCgCurrent later checks for that empty value to tell a background
    /// entry from a character entry.
    /// </summary>
    private string charaName = string.Empty;
    private Dictionary<string, int> options = new Dictionary<string, int>();
    /// <summary>
    /// Only the first character is used when splitting, while SpMultiple tests for the literal "|",
    /// so the two must stay the same.
    /// </summary>
    private string splitOrOperator = "|";
    /// <summary>
    /// CheckSpType appends to this list and never clears it. Only SetClearCurrent clears it before
    /// use, and that method then reads the last element as the part just added.
    /// </summary>
    private List<string> screenTypeStringList = new List<string>();
    /// <summary>
    /// Holds the result of SplitText: the screen parts SetClearCurrent will release one by one.
    /// </summary>
    private List<string> screenTextList = new List<string>();
    /// <summary>
    /// Maps a slot name to 1 when the new image in that slot has the same CG name as the old one,
    /// so only the face changed, and to 0 otherwise. The ChangeFaceFlag property creates it on
    /// first read.
    /// </summary>
    private Dictionary<string, int> changeFaseFlag;
    private int zAxis;
    private bool isStandDelete;
    private int isDispFlag;
    
    public SetCgCurrentValue()
    {
        // The constructor makes sure the list exists, so Find and Add work on a new instance
        // before anything is loaded into it.
        if (cgCurrentValueList == null)
        {
            cgCurrentValueList = new List<CgCurrentValue>();
        }
    }

    public List<CgCurrentValue> CgCurrentValueList
    {
        get { return cgCurrentValueList; }
        set { cgCurrentValueList = value; }
    }

    public Dictionary<string, int> ChangeFaceFlag
    {
        // The dictionary is created on first read. Code that uses the field directly relies on
        // this getter having run first.
        get
        {
            if (changeFaseFlag == null)
            {
                changeFaseFlag = new Dictionary<string, int>();
            }

            return changeFaseFlag;
        }
    }
    
    /// <summary>
    /// TAGのIngamesを格納した連想配列
    /// </summary>
    [field: NonSerialized]
    public Dictionary<string, string> IngamesDictionary { get; set; }
    
    /// <summary>
    /// CgCurrentValueを生成して追加か置き換えを行う
    /// </summary>
    public void RegisterCgCurrentValue(
        string _screenType,
        string _spType,
        string _cgName,
        string _faceName,
        int _zAxis,
        bool _isStandDelete,
        int _isDispFlag,
        string _charaName,
        object[] _options)
    {
        // Entries are matched by slot only. A matching entry is removed and the new one appended,
        // so a replaced entry moves to the end. For example, with [Bg "SpNon", "Sp1", "Sp2"],
        // registering "Sp1" gives [Bg, "Sp2", new "Sp1"].
        CgCurrentValue cgCurrentValue = cgCurrentValueList.Find(x => x.CgPositionSp == _spType);
        CgCurrentValue newValue = new CgCurrentValue( _screenType, _spType, _cgName, _faceName, _zAxis, _isStandDelete, _isDispFlag, _charaName, _options);
        if (cgCurrentValue == null)
        {

            cgCurrentValueList.Add(newValue);
        }
        else
        {
            int beforCount = cgCurrentValueList.Count;
            cgCurrentValueList.Remove(cgCurrentValue);
            cgCurrentValueList.Add(newValue);
        }
    }
    
    private static List<string> CreateListWithHashset(List<string> mainList, List<string> deleteList)
    {
        // deleteListの要素をHashSetに変換
        var deleteSet = new HashSet<string>(deleteList);

        // mainListから、deleteSetに含まれない要素のみを新しいリストにフィルタリング
        var filteredList = mainList.Where(s => !deleteSet.Contains(s)).ToList();

        return filteredList;
    }
    /// <summary>
    /// 新しい要素のSet
    /// </summary>
    public void SetCGCurrent(
        string _screenType,
        string _cgName,
        string _faceName,
        int _zAxis,
        bool _isStandDelete,
        object[] _options)
    {
        var rootPath = GameManager.Instance.RootPathManager.StandRootPath;
        int count = 0;
        // Quotes are stripped so that a value like "\"PosBg\"" compares equal to PosBg.
        // CheckSpType then appends the parts to screenTypeStringList.
        string screenTypeText = _screenType.Replace("\"", string.Empty);
        CheckSpType(screenTypeText);

        // The lookup key is the character name from SetCharaName followed by the CG name. With
        // name "N" and CG "C" the key is "NC". When no character matches, the key is just the CG
        // name.
        string standKeyPath = SetCharaName(_cgName) + _cgName;
        // With nothing on screen there is nothing to match or replace. A background or OFF gets an
        // empty character name, and CheckCgName ignores OFF and registers anything else as a new
        // entry.
        if (cgCurrentValueList.Count == 0)
        {
            if (screenTypeText == "PosBg" || _cgName == "OFF")
            {
                charaName = string.Empty;
                CheckCgName(screenTypeText, _cgName, _faceName, _zAxis, _isStandDelete, _options);
                return;
            }
            charaName = rootPath[standKeyPath].charaName;
            CheckCgName(screenTypeText, _cgName, _faceName, _zAxis, _isStandDelete, _options);
            return;
        }

        // The first entry matching by position or slot decides what happens. If no entry matches,
        // the last iteration treats the command as new content. Each branch breaks right after it
        // changes the list, so the enumeration never continues over a modified list.
        foreach (CgCurrentValue cgCurrentValue in cgCurrentValueList)
        {
            if (CheckcgPos(cgCurrentValue, screenTypeText))
            {
                // OFF on a matching position or slot removes only that matched entry.
                if (_cgName == "OFF")
                {
                    int removeIndex = cgCurrentValueList.IndexOf(cgCurrentValue);
                    RemoveParameters(removeIndex);
                    break;
                }

                //背景の指定でposSpのものをすべて消しにいく
                if (screenTypeText == "PosBg")
                {
                    // Any active filters are cleared only when the filter list exists and is not
                    // empty, before the sprites are dropped.
                    SetCommandManager commandManager =
                        GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
                    List<FilterValue> filterValueL = commandManager.FilterValue.FilterValueList;
                    if (filterValueL != null)
                    {
                        if (filterValueL.Count != 0)
                        {
                            commandManager.FilterValue.ClearFilterValue();
                        }
                    }
                    // The loop runs over the original count but re-checks the live count. After
                    // each RemoveAt it steps j back so the element that moved into index j is
                    // examined too. For example, [SpA, SpB, Bg] removes SpA at j=0, then SpB at
                    // j=0 again, and ends with [Bg]. Sprites with IsStandDelete set are kept.
                    int cgNums = cgCurrentValueList.Count;
                    for (int j = 0; j < cgNums;j++)
                    {
                        if (j < cgCurrentValueList.Count)
                        {
                            CgCurrentValue cgCurrent = cgCurrentValueList[j];
                            if (cgCurrent.CgPosition == "PosSp" && cgCurrent.IsStandDelete == false)
                            {
                                RemoveParameters(j);
                                j--;
                            }
                        }
                    }

                    // The background is registered under "SpNon", so the one existing background
                    // entry is replaced rather than a second one added.
                    SetPositionInfo(screenTypeText, "SpNon");
                    SetParameters(_cgName, _faceName, _zAxis, _isStandDelete);
                    charaName = string.Empty;
                    RegisterCgCurrentValue(cgPosition, cgPositionSp, cgName, faceName, zAxis, isStandDelete, isDispFlag,
                        charaName, _options);
                    break;
                }

                // For a sprite slot match, NonSetParameters may first remove the same character
                // from a different slot. The position and slot are then staged as PosSp plus the
                // slot name before CheckCgPosSp registers the entry.
                NonSetParameters(_screenType, _cgName, _faceName, _zAxis, _isStandDelete, _options);
                SetPositionInfo("PosSp", screenTypeText);
                SetParameters(_cgName, _faceName, _zAxis, _isStandDelete);
                charaName = rootPath[standKeyPath].charaName;
                CheckCgPosSp(screenTypeText, _cgName, _options);
                break;
            }

            // This runs only on the last iteration and only when no earlier entry matched. With a
            // single entry, count 0 equals Count-1, so that entry is checked for a match first and
            // then this branch runs.
            if (count == cgCurrentValueList.Count - 1)
            {
                if (screenTypeText == "PosBg" || _cgName == "OFF")
                {
                    charaName = string.Empty;
                    CheckCgName(screenTypeText, _cgName, _faceName, _zAxis, _isStandDelete, _options);
                    break;
                }
                // A new sprite first removes its character from any other slot (unless
                // multi-display is on), then is staged and registered by CheckCgName.
                NonSetParameters(screenTypeText, _cgName, _faceName, _zAxis, _isStandDelete, _options);
                CheckCgName(screenTypeText, _cgName, _faceName, _zAxis, _isStandDelete, _options);
                break;
            }
            count++;
        }
    }
    /// <summary>
    /// 独自解放
    /// </summary>
    /// <param name="screenTypeText"></param>
    public void SetClearCurrent(string screenTypeText)
    {
        // The parts list is cleared so that only this call's parts are read. Quotes are removed in
        // the same way as in SetCGCurrent.
        screenTypeStringList.Clear();
        string currentText = screenTypeText.Replace("\"", string.Empty);
        // A combined value such as "Sp1|Sp2" is split and each part is released separately. A
        // single value is appended and released on its own.
        if (SpMultiple(currentText))
        {
            SplitText(currentText);
            foreach (var text in screenTextList)
            {
                CheckParameter(text);
            }
        }
        else
        {
            CheckSpType(currentText);
            // The last element is the value CheckSpType just appended, because the list was
            // cleared at the start of this method.
            CheckParameter(screenTypeStringList[screenTypeStringList.Count - 1]);
        }
    }
    /// <summary>
    /// 独自の座標移動関数
    /// </summary>
    public void SetCGPosRelative(string _screenType, string _spType, int _xPos = 0, int _yPos = 0)
    {
        // Nothing changes unless some entry uses the slot. After that, every entry whose position
        // and slot both match gets its relative offsets set.
        var result = cgCurrentValueList.Find(x => x.CgPositionSp == _spType);
        if (result != null)
        {
            for (int count = 0; count < cgCurrentValueList.Count; count++)
            {
                CgCurrentValue cgCurrent = cgCurrentValueList[count];
                if (cgCurrent.CgPosition == _screenType && cgCurrent.CgPositionSp == _spType)
                {
                    // Each call appends "xPosR" and "yPosR" again, so repeated calls leave
                    // repeated names in OptionNameList, while the values hold only the latest
                    // offsets.
                    cgCurrentValueList[count].GraphicSetOptions.OptionNameList.Add("xPosR");
                    cgCurrentValueList[count].GraphicSetOptions.PosXValueR = _xPos;
                    cgCurrentValueList[count].GraphicSetOptions.OptionNameList.Add("yPosR");
                    cgCurrentValueList[count].GraphicSetOptions.PosYValueR = _yPos;
                }
            }
        }
    }

    /// <summary>
    /// 複数指定があるかチェック
    /// </summary>
    private bool SpMultiple(string str)
    {
        //複数指定が存在した場合
        if (str.Contains("|"))
        {
            return true;
        }
        return false;
    }
    
    

    /// <summary>
    /// 文字パラメータの精査
    /// </summary>
    private void CheckParameter(string screen)
    {
        // PosAll clears everything, PosBg clears backgrounds and unprotected sprites, PosSp clears
        // all sprites, and any other text is treated as a slot name.
        switch (screen)
        {
            case "PosAll":
                SetOffPosAll(screen);
                break;
            case "PosBg":
                SetOffPosBg(screen);
                break;
            case "PosSp" :
                SetOffPosSp(screen);
                break;
            default :
                SetOffSp(screen);
                break;
        }
    }
    /// <summary>
    /// 全ての立ち絵解放処理
    /// </summary>
    private void SetOffPosAll(string screen)
    {
        // Every entry is removed, including sprites with IsStandDelete set.
        cgCurrentValueList.Clear();
    }
   
    /// <summary>
    /// 背景解放処理
    /// </summary>
    private void SetOffPosBg(string screen)
    {
        // The same count-then-step-back pattern as in SetCGCurrent is used. Background entries are
        // always removed, sprites only when IsStandDelete is false.
        int cgNums = cgCurrentValueList.Count;
        for (int j = 0; j < cgNums;j++)
        {
            if (j < cgCurrentValueList.Count)
            {
                CgCurrentValue cgCurrent = cgCurrentValueList[j];
                if (cgCurrent.CgPosition == "PosBg")
                {
                    RemoveParameters(j);
                    j--;
                }
                else if (cgCurrent.CgPosition == "PosSp" && cgCurrent.IsStandDelete == false)
                {
                    RemoveParameters(j);
                    j--;
                }
            }
        }
    }
    
    /// <summary>
    /// 立ち絵の開放処理
    /// </summary>
    private void SetOffPosSp(string screen)
    {
        // All sprite entries are removed whatever their IsStandDelete value, unlike the PosBg
        // release.
        int cgNums = cgCurrentValueList.Count;
        for (int j = 0; j < cgNums;j++)
        {
            if (j < cgCurrentValueList.Count)
            {
                if (cgCurrentValueList[j].CgPosition == "PosSp")
                {
                    RemoveParameters(j);
                    j--;
                }
            }
        }
    }
    
    /// <summary>
    /// 指定された立ち絵の開放処理
    /// </summary>
    private void SetOffSp(string spType)
    {
        // Removes every entry whose slot name equals the given text exactly. Unknown names remove
        // nothing.
        int cgNums = cgCurrentValueList.Count;
        for (int j = 0; j < cgNums;j++)
        {
            if (j < cgCurrentValueList.Count)
            {
                if (cgCurrentValueList[j].CgPositionSp == spType)
                {
                    RemoveParameters(j);
                    j--;
                }
            }
        }
    }
    
    /// <summary>
    /// レイヤー複数指定がある場合に個別処理する為の分解処理
    /// </summary>
    private void SplitText(string screenTypeText)
    {
        // The parts are copied so entries can be dropped from the copy while the original list is
        // enumerated.
        CheckSpType(screenTypeText);
        screenTextList.Clear();
        screenTextList.AddRange(screenTypeStringList);
        int count = 0;
        int countLog = 0;
        foreach (string str in screenTypeStringList)
        {
            //背景がある場合
            if (str == "PosAll")
            {
                screenTextList.Clear();
                screenTextList.Add(str);
                break;
            }
            else if (str.Contains("PosBg") && str.Contains("PosSp"))
            {
                // A part containing both PosBg and PosSp is treated as a full release and
                // collapses to a single PosAll.
                screenTextList.Clear();
                screenTextList.Add("PosAll");
                break;
            }
            //スプライトの場合
            if (str.Contains("Sp"))
            {
                // countLog remembers the index of the latest part containing "Sp". When the final
                // part has no "Sp", the part at that index is dropped. For example,
                // ["Sp1","PosBg"] becomes ["PosBg"], because releasing the background already
                // covers unprotected sprites.
                countLog = count;
            }
            else if (count == screenTextList.Count - 1)
            {
                screenTextList.RemoveAt(countLog);
            }
            count++;
        }
    }
    
    /// <summary>
    /// Appends the split parts, or the whole text when there is no separator. The caller decides
    /// when the list is cleared.
    /// </summary>
    private void CheckSpType(string screenTypeText)
    {
        if (SpMultiple(screenTypeText))
        {
            string[] sepList = screenTypeText.Split(this.splitOrOperator[0]);
            foreach (string str in sepList)
            {
                screenTypeStringList.Add(str);
            }
        }
        else
        {
            screenTypeStringList.Add(screenTypeText);
        }
    }

    /// <summary>
    /// A screen type matches an entry either by its position, such as "PosBg", or by its slot name,
    /// such as a sprite slot.
    /// </summary>
    private bool CheckcgPos(CgCurrentValue cgCurrentValue, string cgPos)
    {
        if (cgCurrentValue.CgPosition == cgPos)
        {
            return true;
        }
        if (cgCurrentValue.CgPositionSp == cgPos)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 指定されたCgSpリストの中にあるかどうか
    /// </summary>
    private void CheckCgPosSp(string screenType,
        string _cgName,
        object[] _options)
    {
        // Only the first entry whose slot equals screenType is replaced, after its face-change
        // flag is set. If no entry matches, the new entry is appended when the last element is
        // reached. On an empty list the loop body never runs and nothing is registered.
        int count = 0;
        foreach (CgCurrentValue value in cgCurrentValueList)
        {
            if (screenType == value.CgPositionSp)
            {
                if (value.CgName == _cgName)
                {
                    // ContainsKey is called through the property so the dictionary is created
                    // before the field is used directly on the next lines.
                    if (!ChangeFaceFlag.ContainsKey(screenType))
                    {
                        changeFaseFlag.Add(screenType, 1);
                    }
                    else
                    {
                        changeFaseFlag[screenType] = 1;
                    }
                }
                else if (!ChangeFaceFlag.ContainsKey(screenType))
                {
                    changeFaseFlag.Add(screenType, 0);
                }
                else
                {
                    changeFaseFlag[screenType] = 0;
                }
                RegisterCgCurrentValue(cgPosition, cgPositionSp, cgName, faceName, zAxis, isStandDelete, isDispFlag, charaName, _options);
                break;
            }
            else if (count == cgCurrentValueList.Count - 1)
            {
                RegisterCgCurrentValue(cgPosition, cgPositionSp, cgName, faceName, zAxis, isStandDelete, isDispFlag, charaName, _options);
                break;
            }
            count++;
        }
    }

    /// <summary>
    ///  立ち絵を表示しない場合の処理(背景に配置した時に立ち絵が出なくする処理)
    /// </summary>
    private void NonSetParameters(
        string _screenType,
        string _cgName,
        string _faceName,
        int _zAxis,
        bool _isStandDelete,
        object[] _options)
    {
        // The root path entry is looked up with the same key scheme as SetCGCurrent: character
        // name followed by CG name.
        var standRootPath = GameManager.Instance.RootPathManager.StandRootPath;
        int count = 0;
        var charaBody = SetCharaName(_cgName);
        var keyPath = charaBody + _cgName;
        if (standRootPath[keyPath].charaBody == _cgName)
        {
            // charaName is replaced only when the entry's charaBody equals the requested CG name.
            // Otherwise it keeps its previous value.
            charaName = standRootPath[keyPath].charaName;
        }
        
        // The game variable is compared with its surrounding quotes kept. When it is "ON" the same
        // character may stay in several slots at once.
        if (IngamesDictionary["$MULTIDISP"] == "\"ON\"")
        {
        }
        else
        {
            string screenType = _screenType.Replace("\"", string.Empty);
            foreach (CgCurrentValue cgValue in cgCurrentValueList)
            {
                // The first entry showing the same character in a different slot is removed. The
                // loop breaks at once because the list was changed during enumeration.
                if (standRootPath[keyPath].charaName == cgValue.CharaName && screenType != cgValue.CgPositionSp)
                {
                    RemoveParameters(count);
                    break;
                }
                count++;
            }
        }
    }


    /// <summary>
    /// キャラdbの表示名称となにかの連想配列
    /// </summary>
    private string SetCharaName(string charaBody)
    {
        // Returns the name of the first character whose stand_name equals the argument, or an
        // empty string when none matches.
        CharaData[] charaData = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadCharaData;
        foreach (CharaData value in charaData)
        {
            if (value.stand_name == charaBody)
            {
                return value.name;
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// 指定オブジェクト名が_OFF化チェック
    /// </summary>
    private void CheckCgName(string _screenType, string _cgName, string _faceName, int _zAxis, bool _isStandDelete, object[] _options)
    {
        // OFF only clears, so nothing is staged or registered for it.
        if (_cgName == "OFF")
        {
            return;
        }
        SetParameters(_cgName, _faceName, _zAxis, _isStandDelete);
        if (_screenType == "PosBg")
        {

            SetPositionInfo(_screenType, "SpNon");
        }
        else
        {
            SetPositionInfo("PosSp", _screenType);
        }
        RegisterCgCurrentValue(cgPosition, cgPositionSp, cgName, faceName, zAxis, isStandDelete, isDispFlag, charaName, _options);
    }

    /// <summary>
    /// 情報のセット
    /// </summary>
    private void SetPositionInfo(string _screenType, string _spType)
    {
        // Stages the position and slot that the next RegisterCgCurrentValue call will store.
        cgPosition = _screenType;
        cgPositionSp = _spType;
    }

    /// <summary>
    /// CG情報を格納
    /// </summary>
    private void SetParameters(string _cgName, string _faceName, int _zAxis, bool _isStandDelete)
    {
        // Stages the image values. Callers pair this with SetPositionInfo before registering.
        cgName = _cgName;
        faceName = _faceName;
        zAxis = _zAxis;
        isStandDelete = _isStandDelete;
    }

    /// <summary>
    /// インデックス情報から削除
    /// </summary>
    private void RemoveParameters(int num)
    {
        cgCurrentValueList.RemoveAt(num);
    }

    /// <summary>
    /// 現在セット中のスプライトの破棄対象を集計
    /// </summary>
    public void RemoveSpriteCgCurrent()
    {
        // Sprites cached by the ResourceManager are filtered to stand, bg and ev paths. Each one
        // is then marked with whether the current entries refer to it once or several times.
        ResourceManager resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
        
        Dictionary<string,bool> spriteDeleteDictionary = new Dictionary<string, bool>();
        List<KeyValuePair<string, ResourceManager.SpriteParam>> StandSpriteKeyValues = resourceManager.GetSpriteList()
            .ToList()
            .FindAll(x => x.Key.Contains("/gis/stand/"));
        StandSpriteKeyValues.AddRange(resourceManager.GetSpriteList()
            .ToList()
            .FindAll(x => x.Key.Contains("/gis/bg/")));
        StandSpriteKeyValues.AddRange(resourceManager.GetSpriteList()
            .ToList()
            .FindAll(x => x.Key.Contains("/gis/ev/")));
        
        for (int count = 0; count < cgCurrentValueList.Count; count ++)
        {
            string scriptCgName = cgCurrentValueList[count].CgName;
            LoadDatabase loadDatabase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
            if (cgCurrentValueList[count].CharaName != string.Empty)
            {
                // ToDictionary throws if two characters share a name, and the indexer throws if
                // the entry's character name is missing.
                var chara = loadDatabase.LoadAvgchar.ToDictionary(p => p.name)[cgCurrentValueList[count].CharaName];
                string adrsPath = loadDatabase.GetRootPath(chara.stand_path).root_path;
                var listKeyValues = StandSpriteKeyValues.FindAll(x => x.Key.Contains(adrsPath));
                foreach (KeyValuePair<string, ResourceManager.SpriteParam> sprite in listKeyValues)
                {
                    // The first time a key is seen it is marked true. Any later sighting marks it
                    // false, so false means more than one current entry selected that sprite.
                    if (spriteDeleteDictionary.ContainsKey(sprite.Key))
                    {
                        spriteDeleteDictionary[sprite.Key] = false;
                    }
                    else
                    {
                        spriteDeleteDictionary.Add(sprite.Key, true);
                    }
                }
            }
            else
            {
                if (GameManager.Instance.RootPathManager.BgRootPath.ContainsKey(scriptCgName))
                {
                    var rootPath = GameManager.Instance.RootPathManager.BgRootPath[scriptCgName];
                    // For a background, the selected sprites are those whose key does not contain
                    // the background's CG name.
                    var listKeyValues = StandSpriteKeyValues.FindAll(x => x.Key.Contains(scriptCgName) == false);
                    
                    foreach (KeyValuePair<string, ResourceManager.SpriteParam> sprite in listKeyValues)
                    {
                        if (spriteDeleteDictionary.ContainsKey(sprite.Key))
                        {
                            spriteDeleteDictionary[sprite.Key] = false;
                        }
                        else
                        {
                            spriteDeleteDictionary.Add(sprite.Key, true);
                        }
                    }
                }
                // The same marking is done when the name is in the CG set table. A name found in
                // both tables is counted twice.
                if (GameManager.Instance.RootPathManager.CgSetTable.ContainsKey(scriptCgName))
                {
                    var rootPath = GameManager.Instance.RootPathManager.CgSetTable[scriptCgName];
                    var listKeyValues = StandSpriteKeyValues.FindAll(x => x.Key.Contains(scriptCgName) == false);
                    
                    foreach (KeyValuePair<string, ResourceManager.SpriteParam> sprite in listKeyValues)
                    {
                        if (spriteDeleteDictionary.ContainsKey(sprite.Key))
                        {
                            spriteDeleteDictionary[sprite.Key] = false;
                        }
                        else
                        {
                            spriteDeleteDictionary.Add(sprite.Key, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// キャラ単位で立ち絵スプライトの破棄対象を集計
    /// </summary>
    public void RemoveSpriteCgCurrent(string charaName)
    {
        // Only stand sprites under this one character's root path are considered.
        ResourceManager resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
        
        Dictionary<string,bool> spriteDeleteDictionary = new Dictionary<string, bool>();
        List<KeyValuePair<string, ResourceManager.SpriteParam>> StandSpriteKeyValues = resourceManager.GetSpriteList()
            .ToList()
            .FindAll(x => x.Key.Contains("/gis/stand/"));

        LoadDatabase loadDatabase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
        var chara = loadDatabase.LoadAvgchar.ToDictionary(p => p.name)[charaName];
        string adrsPath = loadDatabase.GetRootPath(chara.stand_path).root_path;
        var listKeyValues = StandSpriteKeyValues.FindAll(x => x.Key.Contains(adrsPath));
        
        foreach (KeyValuePair<string, ResourceManager.SpriteParam> sprite in listKeyValues)
        {
            if (spriteDeleteDictionary.ContainsKey(sprite.Key))
            {
                spriteDeleteDictionary[sprite.Key] = false;
            }
            else
            {
                spriteDeleteDictionary.Add(sprite.Key, true);
            }
        }
    }

    public void RemoveEndSpriteTexture()
    {
        ResourceManager resourceManager = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
        // Requires at least one entry: on an empty list the indexer throws
        // ArgumentOutOfRangeException. Only the first entry's texture is passed to
        // DestroyGidTexture2D.
        string cgName = cgCurrentValueList[0].CgName;
        resourceManager.DestroyGidTexture2D(cgName);
    }
}

/// <summary>
/// 吹き出しの位置、色、など情報を格納されるリストクラス
/// </summary>
public class BackLogData
{
    /// <summary>
    /// Holds one backlog line: its number, text, speaker, voice, read-end file, bubble image and
    /// text color.
    /// </summary>
    private int messageNo;
    private string sendMessage;
    private string charaName;
    private string voiceFile;
    private string readTextFile;
    private string backLogImage;
    private string textColor;
    private byte[] saveData;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public BackLogData(int _messageNo,
        string _sendMessage,
        string _charaName,
        string _voiceFile,
        string _readTextFile,
        string _backLogImage,
        string _textColor)
    {
        // SaveData is not set here and stays null until it is assigned through its property.
        messageNo = _messageNo;
        sendMessage = _sendMessage;
        charaName = _charaName;
        voiceFile = _voiceFile;
        readTextFile = _readTextFile;
        backLogImage = _backLogImage;
        textColor = _textColor;
    }
    #region バックログリストの中身取得
    /// <summary>
    /// メッセージNo取得
    /// </summary>
    public int MessageNo
    {
        get { return messageNo; }
        set { messageNo = value; }
    }
    /// <summary>
    /// 文章取得
    /// </summary>
    public string SendMessage
    {
        get { return sendMessage; }
        set { sendMessage = value; }
    }
    /// <summary>
    /// キャラ名取得
    /// </summary>
    public string CharaName
    {
        get { return charaName; }
        set { charaName = value; }
    }
    /// <summary>
    /// 再生ファイル取得
    /// </summary>
    public string VoiceFile
    {
        get { return voiceFile; }
        set { voiceFile = value; }
    }
    /// <summary>
    /// 文章終了時の再生ファイル取得
    /// </summary>
    public string ReadTextFile
    {
        get { return readTextFile; }
        set { readTextFile = value; }
    }
    /// <summary>
    /// 吹き出し取得
    /// </summary>
    public string BackLogImage
    {
        get { return backLogImage; }
        set { backLogImage = value; }
    }
    /// <summary>
    /// 文章色取得
    /// </summary>
    public string TextColor
    {
        get { return textColor; }
        set { textColor = value; }
    }
    /// <summary>
    /// 表示時の状態をセーブと同じ形にしたもの (the backlog's scene jump loads it)
    /// </summary>
    public byte[] SaveData
    {
        get { return saveData; }
        set { saveData = value; }
    }
    #endregion
}

/// <summary>
/// リスト管理クラス
/// </summary>
public class SetBackLogData
{
    private List<BackLogData> backLogData;
    private int nowNum;
    private string backLogImage;
    private string textColor;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SetBackLogData()
    {
        // 初期化
        if (backLogData == null)
        {
            backLogData = new List<BackLogData>();
        }
    }

    /// <summary>
    /// 会話データをログに保存する
    /// </summary>
    private void RegisterBackLogData(int _messageNo,
        string _sendMessage,
        string _charaName,
        string _voiceFile,
        string _readTextFile,
        string _backLogImage,
        string _textColor)
    {
        // Listにデータを追加
        BackLogData newData = new BackLogData(_messageNo, _sendMessage, _charaName, _voiceFile, _readTextFile, _backLogImage, _textColor);
        backLogData.Add(newData);
    }

    /// <summary>
    /// 会話データを最古のものから削除する
    /// </summary>
    private void DeleteBackLogData()
    {
        // Listの先頭のデータを削除
        backLogData.RemoveAt(0);
    }
    /// <summary>
    /// バックログ追加関数
    /// </summary>
    public void SetBackLog(
        string _sendMessage,
        string _charaName,
        string _voiceFile,
        string _nowReadFileName)
    {
        // The speaker's bubble image and text color come from the first character whose show_name
        // equals the given name.
        var charaDataList = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadAvgchar;

        int charaDataLength = charaDataList.Length;
        for (int count = 0; count < charaDataLength; count++)
        {
            var charaData = charaDataList[count];
            if (_charaName == charaData.show_name)
            {
                backLogImage = charaData.backlog_image;
                textColor = charaData.text_color;
                break;
            }
            else
            {
                // If no character matches, both values are reset on the last iteration. If the
                // database is empty, the loop does not run and the values from the previous line
                // remain.
                if (count == charaDataList.Length - 1)
                {
                    backLogImage = string.Empty;
                    textColor = string.Empty;
                }
            }
        }

        // The first line of an empty log is numbered 0, and each later line adds 1.
        if (backLogData.Any())
        {
            nowNum += 1;
        }
        else
        {
            nowNum = 0;
        }

        if (nowNum > 254)
        {
            DeleteBackLogData();
            RegisterBackLogData(nowNum, _sendMessage, _charaName, _voiceFile, _nowReadFileName, backLogImage, textColor);
        }
        else
        {
            RegisterBackLogData(nowNum, _sendMessage, _charaName, _voiceFile, _nowReadFileName, backLogImage, textColor);
        }
    }

    public List<BackLogData> GetBackLogData()
    {
        // Returns the live list, so changes made by the caller affect the backlog itself.
        return backLogData;
    }

    public BackLogData GetNewBackLogData()
    {
        // Returns the most recent line. On an empty log the index is -1 and the call throws.
        return backLogData[backLogData.Count -1];
    }
}

/// <summary>
/// BGM情報を格納するクラス
/// </summary>
public class SetBgmValue
{
    /// <summary>
    /// Stays null until RegisterBgmValue runs and becomes null again after ClearBgmValue.
    /// </summary>
    [UnityEngine.SerializeField]
    private BgmValue bgmValue;

    public SetBgmValue()
    {

    }

    public BgmValue BgmValue
    {
        get { return bgmValue; }
        set { bgmValue = value; }
    }

    /// <summary>
    /// BGMの情報再生情報
    /// </summary>
    public void RegisterBgmValue(string soundName, int fadeTime, int volumeValue, int startTime)
    {
        // A BgmValue is created on first registration and reused afterwards, with each field
        // overwritten.
        if(bgmValue == null)
        {
            bgmValue = new BgmValue();
        }
        bgmValue.SoundName = soundName;
        bgmValue.FadeTime = fadeTime;
        bgmValue.VolumeValue = volumeValue;
        bgmValue.StartTime = startTime;
        // The music database entry for the sound name supplies the file name, base volume, loop
        // flag and loop start stored next to the requested values.
        UiMusicList uiMusicList = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetBgmMode(soundName);
        bgmValue.RegFileName = uiMusicList.bgmFileName;
        bgmValue.RegVolumeValue = uiMusicList.bgmVolumeValue;
        bgmValue.LoopFlag = uiMusicList.bgmHalfwayLoop;
        bgmValue.LoopStartTime = uiMusicList.bgmLoopPosition;
    }

    /// <summary>
    /// パラメータ初期化
    /// </summary>
    public void ClearBgmValue()
    {
        // Clearing sets the value to null, so SetVolumeBgmValue does nothing until the next
        // registration.
        bgmValue = null;
    }

    /// <summary>
    /// BGM音量調整
    /// </summary>
    public void SetVolumeBgmValue(int volumeValue, int fadeTime)
    {
        // A volume change with no BGM registered is ignored.
        if (bgmValue == null)
        { 
            return;
        }

        bgmValue.VolumeValue = volumeValue;
        bgmValue.FadeTime = fadeTime;
    }
}

/// <summary>
/// BGM情報を格納するための箱
/// </summary>
[Serializable]
public class BgmValue
{
    /// <summary>
    /// Private fields are marked SerializeField so Unity stores them. The Reg fields and loop
    /// settings come from the music database, while the others hold the values the script
    /// requested.
    /// </summary>
    [UnityEngine.SerializeField]
    private string soundName;
    [UnityEngine.SerializeField]
    private int fadeTime;
    [UnityEngine.SerializeField]
    private int volumeValue;
    [UnityEngine.SerializeField]
    private int startTime;
    [UnityEngine.SerializeField]
    private string regFileName;
    [UnityEngine.SerializeField]
    private int regVolumeValue;
    [UnityEngine.SerializeField]
    private bool loopFlag;
    [UnityEngine.SerializeField]
    private int loopStartTime;

    public BgmValue()
    {

    }

    public string SoundName
    {
        get { return soundName; }
        set { soundName = value; }
    }

    public int FadeTime
    {
        get { return fadeTime; }
        set { fadeTime = value; }
    }

    public int VolumeValue
    {
        get { return volumeValue; }
        set { volumeValue = value; }
    }

    public int StartTime
    {
        get { return startTime; }
        set { startTime = value; }
    }

    public string RegFileName
    {
        get { return regFileName; }
        set { regFileName = value; }
    }

    public int RegVolumeValue
    {
        get { return regVolumeValue; }
        set { regVolumeValue = value; }
    }

    public bool LoopFlag
    {
        get { return loopFlag; }
        set { loopFlag = value; }
    }

    public int LoopStartTime
    {
        get { return loopStartTime; }
        set { loopStartTime = value; }
    }
}
