namespace CaltaDex
{
    /// <summary>
    /// ギャラリーの1枚。A picture of the visual gallery, built by LoadDatabase from a
    /// <see cref="CgMode"/> row.
    /// </summary>
    public class UiVisualList
    {
        /// <summary>
        /// Image name of the picture.
        /// </summary>
        public string visualImageName;

        /// <summary>
        /// Whether the picture has been seen, which opens it in the gallery.
        /// </summary>
        public bool galleryReadingFlag;

        /// <summary>
        /// Takes the picture's name from its row; the reading flag starts false.
        /// </summary>
        /// <param name="row">The CG mode row.</param>
        public UiVisualList(CgMode row)
        {
            visualImageName = row.image_name;
            galleryReadingFlag = false;
        }
    }
}
