/*
 * Provides a shared instance through the static read-only Instance field.
 */
using UnityEngine;

public class LoadSceneParam
{
    public static readonly LoadSceneParam Instance = new LoadSceneParam();

    public LoadSceneParam()
    {

    }
}
