/*
 * Declares an empty CaltaDex.SaveDataManager with only a parameterless constructor.
 */
using UnityEngine;
using Utility;

namespace CaltaDex
{
    public class SaveDataManager
    {
        #region Constractor

        public SaveDataManager()
        {
        }

        #endregion Constractor
    }
}
