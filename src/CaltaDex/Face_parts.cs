namespace CaltaDex
{
    /// <summary>
    /// One row of the face parts table: one face layer of a face panel.
    /// </summary>
    public class Face_parts
    {
        /// <summary>
        /// Character name.
        /// </summary>
        public string chara_name;

        /// <summary>
        /// Face name the scenario uses.
        /// </summary>
        public string face_name;

        /// <summary>
        /// Body face value of the body this face is drawn over.
        /// </summary>
        public int body_face_value;

        /// <summary>
        /// Layer number within the face, from 1.
        /// </summary>
        public int panel_no;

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
