/*
 * Wraps one CG visual id; SetGalleryVisualReading stores at most one instance per id.
 */
using System;
using UnityEngine;

[Serializable]
public class GalleryVisualReading
{
    private int visualId;

    public GalleryVisualReading(int _visualId)
    {
        visualId = _visualId;
    }

	public int VisualId
	{
		get
		{
			return visualId;
		}

		set
		{
			visualId = value;
		}
	}
}
