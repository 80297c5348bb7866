/*
 * Wraps one replay-event id; SetGalleryEventReading stores at most one instance per id.
 */
using System;
using UnityEngine;

[Serializable]
public class GalleryEventReading
{

    private int eventId;
    
    public GalleryEventReading(int _eventId)
    {
        eventId = _eventId;
    }

	public int EventId
	{
		get
		{
			return eventId;
		}

		set
		{
			eventId = value;
		}
	}
}
