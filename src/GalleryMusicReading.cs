/*
 * Wraps one BGM id; SetGalleryMusicReading stores at most one instance per id.
 */
using System;
using UnityEngine;

[Serializable]
public class GalleryMusicReading
{
    private int musicId;

    public GalleryMusicReading(int _musicId)
    {
        musicId = _musicId;
    }

	public int MusicId
	{
		get
		{
			return musicId;
		}

		set
		{
			musicId = value;
		}
	}
}
