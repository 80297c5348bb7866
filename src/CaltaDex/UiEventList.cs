namespace CaltaDex
{
    /// <summary>
    /// リプレイの1シーン。A scene of the event gallery, built by LoadDatabase from a
    /// <see cref="RpMode"/> row.
    /// </summary>
    public class UiEventList
    {
        /// <summary>
        /// Label the scene starts at.
        /// </summary>
        public string eventLabelName;

        /// <summary>
        /// Whether the scene has been played, which opens it in the gallery.
        /// </summary>
        public bool galleryReadingFlag;

        /// <summary>
        /// Takes the scene's label from its row; the reading flag starts false.
        /// </summary>
        /// <param name="row">The replay mode row.</param>
        public UiEventList(RpMode row)
        {
            eventLabelName = row.label_name;
            galleryReadingFlag = false;
        }
    }
}
