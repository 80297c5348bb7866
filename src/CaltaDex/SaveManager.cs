using System.IO.Compression;
using UnityEngine;
using Utility;

namespace CaltaDex
{
    /// <summary>
    /// MonoBehaviour whose Start and Update do nothing.
    /// </summary>
    public class SaveManager : MonoBehaviour
    {
        #region UnityMethod

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        #endregion UnityMethod
    }
}
