namespace CaltaDex
{
    /// <summary>
    /// One row of the body parts table: one body layer of a face panel.
    /// </summary>
    public class Body_parts
    {
        /// <summary>
        /// Character name.
        /// </summary>
        public string chara_name;

        /// <summary>
        /// Stand name of the picture the layer belongs to.
        /// </summary>
        public string stand_name;

        /// <summary>
        /// Layer number within the picture, from 1.
        /// </summary>
        public int panel_no;

        /// <summary>
        /// Number that picks the face parts drawn over this body.
        /// </summary>
        public int body_face_value;

        /// <summary>
        /// Image file name without extension.
        /// </summary>
        public string file_name;

        /// <summary>
        /// Position x in the face panel.
        /// </summary>
        public int facexpos;

        /// <summary>
        /// Position y in the face panel.
        /// </summary>
        public int faceypos;
    }
}
