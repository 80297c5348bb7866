/*
 * Holds where a script run starts: whether it resumes from saved state, the script file name and
 * the message number. SetStatus reads a save of the given kind and slot. SetClass copies the
 * save's command state into the shared SetCommandManager, and SetStatus then reads the file and
 * message back from that manager's TextCurrentValue. SetJumpStatus resumes from whatever
 * TextCurrentValue already holds, and the getters expose the results.
 */
namespace CaltaDex.System
{
    using UnityEngine;

    public class BaseScriptStatus : MonoBehaviour
    {
        /// <summary>
        /// 1 after a successful load or a jump, 0 after SetStatus with id -1; a failed load leaves
        /// it unchanged.
        /// </summary>
        private int onLoadFlag = 0;
        /// <summary>
        /// Set only by a successful load; SetJumpStatus keeps the previous value.
        /// </summary>
        private int messageNo = 0;
        /// <summary>
        /// Fixed script folder, exposed through PathToScriptURL.
        /// </summary>
        private string pathToScriptURL = "/StreamingAssets/scripts/";
        private string fileName = string.Empty;

        /// <summary>
        /// Overwrites the shared manager's state with the save's, value by value; ReadingLines
        /// alone comes from UserSaveData instead of the save data.
        /// </summary>
        public void SetClass(PackSaveData data)
        {
            SetCommandManager manager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            manager.SetBgmValue = data.CommandMgr.SetBgmValue;
            manager.SetSeValue = data.CommandMgr.SetSeValue;
            manager.SetSeVolumeValue = data.CommandMgr.SetSeVolumeValue;
            manager.SeEffectValue = data.CommandMgr.SeEffectValue;
            manager.EnvValue = data.CommandMgr.EnvValue;
            manager.EnvEffectValue = data.CommandMgr.EnvEffectValue;
            manager.EnvAutoValue = data.CommandMgr.EnvAutoValue;
            manager.VoiceVolumeValue = data.CommandMgr.VoiceVolumeValue;
            manager.VoiceEffectValue = data.CommandMgr.VoiceEffectValue;
            manager.GoSubValue = data.CommandMgr.GoSubValue;
            manager.CgCurrentValue = data.CommandMgr.CgCurrentValue;
            manager.SetCgPositionValue = data.CommandMgr.SetCgPositionValue;
            manager.TextCurrentValue = data.CommandMgr.TextCurrentValue;
            manager.ReadTextFile = data.CommandMgr.ReadTextFile;
            manager.ReadingLines = UserSaveData.ReadingLines;
            manager.BackLogData = data.CommandMgr.BackLogData;
            manager.FilterValue = data.CommandMgr.FilterValue;
            return;
        }

        /// <summary>
        /// Maps a save kind to the file name prefix: NormalSave and any unknown kind give Save,
        /// while QuickSave and AutoSave keep their names.
        /// </summary>
        private void SetSaveType(string saveType, out string type)
        {
            switch(saveType)
            {
                case "NormalSave":
                    type = "Save";
                    break;
                case "QuickSave":
                    type = "QuickSave";
                    break;
                case "AutoSave":
                    type = "AutoSave";
                    break;
                default:
                    type = "Save";
                    break;
            }
        }

        public void SetStatus(string saveType, int id)
        {
            string type = string.Empty;
            // -1 means no slot: start fresh without reading a file, leaving fileName as it was.
            if(id == -1)
            {
                this.onLoadFlag = 0;
                return;
            }
            PackSaveData data = null;
            this.SetSaveType(saveType, out type);
            // For example, kind QuickSave and id 3 pass QuickSave and "3" to SaveUtility to build
            // the file name.
            string saveFileName = SaveUtility.RenameSaveFileName(type, id.ToString());
            DataEncrypt dataEncrypt = new DataEncrypt();
            if(dataEncrypt.ReadAndDecript<PackSaveData>(saveFileName, out data))
            {
                this.onLoadFlag = 1;
                // SetClass has to run first, because the two reads below take the file and message
                // from the manager it has just filled.
                this.SetClass(data);
                this.fileName = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.GetTextCurrentValue().ReadTextFile;
                this.messageNo = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.GetTextCurrentValue().MessageNo;
            }
            else
            {
                // The load failed, so the run begins at the start script; onLoadFlag keeps its
                // earlier value.
                this.fileName = "start.snr";
            }
        }

        /// <summary>
        /// Resumes at the message now held in TextCurrentValue the way a load resumes at a
        /// save's message, with no save file (the backlog's scene jump).
        /// </summary>
        public void SetJumpStatus()
        {
            this.onLoadFlag = 1;
            this.fileName = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.GetTextCurrentValue().ReadTextFile;
        }

        public string PathToScriptURL
        {
            get
            {
                return this.pathToScriptURL;
            }
        }

        public string FileName
        {
            get
            {
                return this.fileName;
            }
        }

        public int OnLoadFlag
        {
            get
            {
                return this.onLoadFlag;
            }
        }

        public int MessageNo
        {
            get
            {
                return this.messageNo;
            }
        }
    }
}
