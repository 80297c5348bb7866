/*
 * Records which replay events have been reached and later copies them into the database holder's
 * replay flags. SetReadingId turns a label into an id through rpModeTable and stores it once.
 * SetReadingFlag maps each stored id back to its RpMode, requires a UI event entry with that
 * label, and sets the flag. Both methods read GameManager.Instance and its loaded database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CaltaDex;

[Serializable]
public class SetGalleryEventReading
{
    [SerializeField]
    private List<GalleryEventReading> galleryEventReadingList;

    public SetGalleryEventReading()
    {
        if (galleryEventReadingList == null)
        {
            galleryEventReadingList = new List<GalleryEventReading>();
        }
    }

    public List<GalleryEventReading> GalleryEventReadingList
    {
        get
        {
            return galleryEventReadingList;
        }

        set
        {
            galleryEventReadingList = value;
        }
    }

	public void SetReadingId(string labelName)
	{
        LoadDatabase loadDatabase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
		// Labels missing from rpModeTable are not recorded.
		if (!loadDatabase.rpModeTable.ContainsKey(labelName))
		{
			return;
		}
        RpMode rpMode = loadDatabase.rpModeTable[labelName];
        GalleryEventReading hikakuEventRedingPeint = galleryEventReadingList.Find(x => { return x.EventId == rpMode.id; });

        // Adds the id only if it is not already stored, so repeated visits to one label leave a
        // single entry.
        if (hikakuEventRedingPeint == null)
        {
            GalleryEventReading hikakuEventClass = new GalleryEventReading(rpMode.id);
            galleryEventReadingList.Add(hikakuEventClass);
        }
    }

	public void SetReadingFlag()
	{
        LoadDatabase loadDatabase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;

		foreach (GalleryEventReading eventReading in galleryEventReadingList)
		{
			// An id with no RpMode row, or whose label has no UI event entry, is skipped and sets
			// no flag.
			RpMode rpModeFind = loadDatabase.LoadRpMode.ToList().Find(x => { return x.id == eventReading.EventId; });
			if (rpModeFind == null)
			{
				continue;
			}
			UiEventList uiEventList = loadDatabase.GetUiEvent().ToList().Find(x => { return x.eventLabelName == rpModeFind.label_name; });
			if (uiEventList == null)
			{
				continue;
			}
            GameManager.Instance.AdvSystemCore.DatabaseHolder.SetReplayRedingFlag(rpModeFind.label_name, true);
        }
	}
}
