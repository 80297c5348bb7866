using System.Collections.Generic;

namespace CaltaDex
{
    /// <summary>
    /// 画像のルートパス管理クラス
    /// Builds, from the database, the folders and file names of backgrounds, event pictures,
    /// standing pictures and face panel parts, keyed the way the script parser and the graphic
    /// manager look them up. GameManager.Init makes it after the database is loaded.
    /// </summary>
    public class RootPathManager
    {
        /// <summary>
        /// A character's picture and the folder of its images.
        /// </summary>
        public class CharaRootPath
        {
            /// <summary>
            /// Character name.
            /// </summary>
            public string charaName;

            /// <summary>
            /// Stand name of the picture.
            /// </summary>
            public string charaBody;

            /// <summary>
            /// Folder of the images.
            /// </summary>
            public string charaRootPath;
        }

        /// <summary>
        /// One body layer of a face panel.
        /// </summary>
        public class BodySetRoot
        {
            /// <summary>
            /// Number that picks the face parts drawn over this body.
            /// </summary>
            public int bodyFaceValue;

            /// <summary>
            /// Image file name without extension.
            /// </summary>
            public string bodyFileName;
        }

        /// <summary>
        /// One face layer of a face panel.
        /// </summary>
        public class FaceSetRoot
        {
            /// <summary>
            /// Image file name without extension.
            /// </summary>
            public string faceFileName;
        }

        /// <summary>
        /// Folder of each background, keyed by background name, such as "/gis/bg/".
        /// </summary>
        public Dictionary<string, string> BgRootPath { get; private set; }

        /// <summary>
        /// Folder of each event picture, keyed by image name, such as "/gis/ev/".
        /// </summary>
        public Dictionary<string, string> CgSetTable { get; private set; }

        /// <summary>
        /// Standing pictures keyed by character name followed by stand name; the folder is the
        /// character's standing picture folder, such as "/gis/stand/aoi/".
        /// </summary>
        public Dictionary<string, CharaRootPath> StandRootPath { get; private set; }

        /// <summary>
        /// Face panel folders keyed by character name followed by stand name; the folder is
        /// relative to StreamingAssets with no slash at either end, such as "gis/face/aoi".
        /// </summary>
        public Dictionary<string, CharaRootPath> FaceRootPath { get; private set; }

        /// <summary>
        /// Body layers keyed by character name, stand name and layer number, such as
        /// "Aoiaoi_normal1".
        /// </summary>
        public Dictionary<string, BodySetRoot> BodySetRootPath { get; private set; }

        /// <summary>
        /// Face layers keyed by face name, the two-digit body face value and the layer number,
        /// such as "smile011".
        /// </summary>
        public Dictionary<string, FaceSetRoot> FaceSetRootPath { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RootPathManager()
        {
            LoadDatabase database = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;

            BgRootPath = new Dictionary<string, string>();
            foreach (BackGround row in database.LoadBackGround)
            {
                BgRootPath.Add(row.name, database.GetRootPath(row.bg_path).root_path);
            }

            CgSetTable = new Dictionary<string, string>();
            foreach (CgMode row in database.LoadCgMode)
            {
                CgSetTable.Add(row.image_name, database.GetRootPath(row.cg_path).root_path);
            }

            StandRootPath = new Dictionary<string, CharaRootPath>();
            FaceRootPath = new Dictionary<string, CharaRootPath>();
            foreach (CharaData row in database.LoadCharaData)
            {
                Avgchar chara = database.GetAvgchar(row.name);
                CharaRootPath stand = new CharaRootPath();
                stand.charaName = row.name;
                stand.charaBody = row.stand_name;
                stand.charaRootPath = database.GetRootPath(chara.stand_path).root_path;
                StandRootPath.Add(row.name + row.stand_name, stand);

                CharaRootPath face = new CharaRootPath();
                face.charaName = row.name;
                face.charaBody = row.stand_name;
                face.charaRootPath = database.GetRootPath(row.face_path).root_path.Trim('/');
                FaceRootPath.Add(row.name + row.stand_name, face);
            }

            BodySetRootPath = new Dictionary<string, BodySetRoot>();
            foreach (Body_parts row in database.GetBodyParts())
            {
                BodySetRoot body = new BodySetRoot();
                body.bodyFaceValue = row.body_face_value;
                body.bodyFileName = row.file_name;
                BodySetRootPath.Add(row.chara_name + row.stand_name + row.panel_no, body);
            }

            FaceSetRootPath = new Dictionary<string, FaceSetRoot>();
            foreach (Face_parts row in database.GetFaceParts())
            {
                FaceSetRoot face = new FaceSetRoot();
                face.faceFileName = row.file_name;
                // The value is padded to two digits as the script parser pads it.
                string bodyFaceValue = (row.body_face_value < 10 ? "0" : string.Empty) + row.body_face_value;
                FaceSetRootPath.Add(row.face_name + bodyFaceValue + row.panel_no, face);
            }
        }
    }
}
