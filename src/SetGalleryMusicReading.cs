/*
 * Records which BGM tracks have played, as ids looked up by sound name in bgmModeTable, each
 * stored once. SetReadingFlag maps each id back to its BgmMode and sets the database holder's BGM
 * reading flag by file name. This happens only when the UI music list has an entry with that file
 * name. Both methods read GameManager.Instance and its loaded database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CaltaDex;

[Serializable]
public class SetGalleryMusicReading
{
    [SerializeField]
    private List<GalleryMusicReading> galleryMusicReadingList;

    public SetGalleryMusicReading()
    {
        if (galleryMusicReadingList == null)
        {
            galleryMusicReadingList = new List<GalleryMusicReading>();
        }
    }

    public List<GalleryMusicReading> GalleryMusicReadingList
    {
        get
        {
            return galleryMusicReadingList;
        }

        set
        {
            galleryMusicReadingList = value;
        }
    }

    public void SetReadingId(string soundName)
	{
        LoadDatabase loadDatabase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
        // Sound names missing from bgmModeTable are not recorded.
        if (!loadDatabase.bgmModeTable.ContainsKey(soundName))
		{
			return;
		}
        BgmMode bgmMode = loadDatabase.bgmModeTable[soundName];
        GalleryMusicReading galleryMusicReading = galleryMusicReadingList.Find(x => { return x.MusicId == bgmMode.id; });

        // Adds the id only if it is not already stored, so playing one track many times leaves a
        // single entry.
        if (galleryMusicReading == null)
        {
            GalleryMusicReading hikakuMusicClass = new GalleryMusicReading(bgmMode.id);
            galleryMusicReadingList.Add(hikakuMusicClass);
        }
    }

	public void SetReadingFlag()
	{
        DataBaseHolder dataHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;

        LoadDatabase loadData = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
        foreach (GalleryMusicReading musicReading in galleryMusicReadingList)
		{
			BgmMode bgmModeFind = loadData.LoadBgmMode.ToList().Find(x => { return x.id == musicReading.MusicId; });
			if (bgmModeFind == null)
			{
				continue;
			}

			// The UI music list comes from DataBaseHolder.GetUiMusicArray rather than from
			// LoadDatabase, and is matched on the BGM file name.
			List<UiMusicList> musicList = dataHolder.GetUiMusicArray().ToList();

			UiMusicList uiMusicList = musicList.Find(x => x.bgmFileName == bgmModeFind.file_name);

			if (uiMusicList == null)
			{
				continue;
			}

			GameManager.Instance.AdvSystemCore.DatabaseHolder.SetBgmRedingFlag(bgmModeFind.file_name, true);
		}
	}
}
