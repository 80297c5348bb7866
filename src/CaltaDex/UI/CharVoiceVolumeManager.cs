/*
 * Stores per-character voice volumes as CharVoiceVolume entries keyed by character ID;
 * AddCharVoice replaces an entry with the same ID, and GetIDCharVoice looks one up.
 */
using System.Collections.Generic;
using UnityEngine;
using CaltaDex.UI;

public class CharVoiceVolume : VolumeBase 
{
    // キャラID
    public int CharID { get; set; }

    // 音量
    public float CharVolumeValue { get; set; }


    /// <summary>
    /// The volume is held twice, in CharVolumeValue and through SetSoundVolume in the base;
    /// volumeType is set here because the constructor does not call Initialize, which would zero
    /// the base volume.
    /// </summary>
    public CharVoiceVolume(int charID, float volume = 100, bool isFlag = false)
    {
        CharID = charID;
        CharVolumeValue = volume;
        SetSoundVolume(volume);
        SetIsMuteFlag(isFlag);
        volumeType = VolumeType.CharVoice;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public override void Initialize()
    {
        base.Initialize();
        volumeType = VolumeType.CharVoice;
    }

    /// <summary>
    /// 設定
    /// </summary>
    public override void Setup()
    {
    }
}

namespace CaltaDex.UI
{
	public class CharVoiceVolumeManager
	{
		List<CharVoiceVolume> charVoiceVolumeList = new List<CharVoiceVolume>();

		public CharVoiceVolumeManager()
		{
		}

		public List<CharVoiceVolume> CharVoiceVolumeList
		{
			get { return charVoiceVolumeList; }
		}

		public void AddCharVoice(CharVoiceVolume charVoiceVolume)
		{
			CharVoiceVolume findCharVoiceVolume = CharVoiceVolumeList.Find(x => x.CharID == charVoiceVolume.CharID);
			if (findCharVoiceVolume != null)
			{
                // Replacing in place keeps the list free of duplicate IDs and keeps the old
                // entry's position.
                CharVoiceVolumeList[CharVoiceVolumeList.IndexOf(findCharVoiceVolume)] = charVoiceVolume;
                return;
            }

			CharVoiceVolumeList.Add(charVoiceVolume);
		}

		public CharVoiceVolume GetIDCharVoice(int charID)
		{
			for (int i = 0; i < CharVoiceVolumeList.Count; i++)
			{
				if (CharVoiceVolumeList[i].CharID == charID)
				{
					return CharVoiceVolumeList[i];
				}
			}
			// Null when no entry has that ID.
			return null;
		}
	}
}
