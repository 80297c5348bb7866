/*
 * Abstract base for the gallery panels. It holds the current character page, its views and its
 * character tab, and declares the thumbnail, count and reset operations the gallery screen calls.
 */
using System.Collections.Generic;

namespace CaltaDex.UI
{
	public abstract class GalleryBase : UIBaseObjectController
	{
		public int CurrentPage { get; set; }

		public List<GalleryViewController> GalleryViewList { get; protected set; }

		public RadioButtonController characterTab;

		public abstract void Initialize();

		public abstract void ChangeThumbnailSprite(int characterValue);

		public abstract int GetReleaseCount();

		public abstract int GetTotalCount();

		public abstract void ParameterReset(int selectCharaId);
	}
}
