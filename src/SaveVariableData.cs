/*
 * Holds the in-game, permanent and local variable dictionaries that GlobalManager returns when
 * this object is constructed, for saving.
 */
using CaltaDex;
using System.Collections.Generic;

public class SaveVariableData
{
    public Dictionary<string, string> saveIngames;
    public Dictionary<string, string> saveLocalVariable;
    public Dictionary<string, string> savePermans;

    public SaveVariableData()
    {
        this.saveIngames = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();
        this.savePermans = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllPermans();
        this.saveLocalVariable = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllLocalVariable();
        return;
    }
}
