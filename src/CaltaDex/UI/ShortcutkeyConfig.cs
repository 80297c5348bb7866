/*
 * Shortcut-key settings page: Initialize sets up its shared SystemCommonUI and ten images,
 * shortcut_image1 to shortcut_image10, from matching database entries. ChangeParameter and
 * ResetParameter do nothing, so a settings reset leaves this page as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using CaltaDex.System;

namespace CaltaDex.UI
{
    /// <summary>
    /// ショートカットキー設定クラス
    /// </summary>
    /// <remarks>ショートカットキー設定</remarks>
    public class ShortcutkeyConfig : ConfigBase
    {
        private const int ShortcutimageMax = 10;

        public override void Initialize()
		{
            transform.Find("SystemCommonUI").GetComponent<SystemCommonUI>().Initialize(LastDirectryName, "config");
            // Counts from 1 to 10 inclusive, since both the child names and the keys are numbered
            // from 1.
            for(int i = 1; i <= ShortcutimageMax; ++i)
            { 
                var shortcutimage_ = transform.Find("shortcut_image" + i.ToString());
                ImageController shortcutimage = shortcutimage_.GetComponent<ImageController>();
                DBUtility.GetInstance().UISetupFromDB(shortcutimage, LastDirectryName, "config_schotcut_image" + i.ToString());
            }
        }




        public override void ChangeParameter()
        {
            
        }

        public override void ResetParameter()
        {
            
        }


    }
}
