/*
 * Records which CG images have been seen, as ids, and later sets the database holder's visual
 * reading flag for each one. Ids arrive either directly through SetReadingId(int) or by image name
 * through cgModeTable, and both overloads add an id only once. SetReadingFlag maps each id back to
 * its CgMode, requires a UI visual entry with the same image name, and flags that image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CaltaDex;

[Serializable]
public class SetGalleryVisualReading
{
    [SerializeField]
    private List<GalleryVisualReading> galleryVisualReadingList;

    public SetGalleryVisualReading()
    {
        if(galleryVisualReadingList == null)
        {
            galleryVisualReadingList = new List<GalleryVisualReading>();
        }
    }

    public List<GalleryVisualReading> GalleryVisualReadingList
    {
        get
        {
            return galleryVisualReadingList;
        }

        set
        {
            galleryVisualReadingList = value;
        }
    }

	public void SetReadingId(int id)
	{
		// The int overload stores the id without checking that any CgMode row has it;
		// SetReadingFlag later skips ids with no row.
		GalleryVisualReading galleryVisualReading = galleryVisualReadingList.Find(x => { return x.VisualId == id; });
		if(galleryVisualReading == null)
		{
			GalleryVisualReading hikakuVisualClass = new GalleryVisualReading(id);
			galleryVisualReadingList.Add(hikakuVisualClass);
		}
	}

	public void SetReadingId(string imageName)
	{
		LoadDatabase loadDatabase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
		// Image names missing from cgModeTable are dropped without recording anything.
		if (!loadDatabase.cgModeTable.ContainsKey(imageName))
		{
			return;
		}
		CgMode cgMode = loadDatabase.cgModeTable[imageName];
		GalleryVisualReading hikakuVisualRedingPeint = galleryVisualReadingList.Find(x => { return x.VisualId == cgMode.id; });

		if (hikakuVisualRedingPeint == null)
		{
			GalleryVisualReading hikakuVisualClass = new GalleryVisualReading(cgMode.id);
			galleryVisualReadingList.Add(hikakuVisualClass);
		}
	}
	public void SetReadingFlag()
	{
		LoadDatabase loadDatabase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;

		foreach (GalleryVisualReading visualReading in galleryVisualReadingList)
		{
			CgMode cgModeFind = loadDatabase.LoadCgMode.ToList().Find(x => { return x.id == visualReading.VisualId; });
			if (cgModeFind == null)
			{
				continue;
			}
			// The UI visual entry is matched on image name, so a CgMode whose image has no gallery
			// slot is skipped and sets no flag.
			UiVisualList uiVisualList = loadDatabase.GetUiVisual().ToList().Find(x => { return x.visualImageName == cgModeFind.image_name; });

			if (uiVisualList == null)
			{
				continue;
			}

			bool isFlag = true;
			GameManager.Instance.AdvSystemCore.DatabaseHolder.SetVisualRedingFlag(cgModeFind.image_name, isFlag);

		}
    }
}
