/*
 * Character face icon built from the ImageController parts found among its children. SetIconImage
 * fills in a missing body or face name from the character's graphic object, looked up through the
 * GraphicWrapper, and stops if either name is still empty.
 */
using CaltaDex.System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.AdvSystem;

namespace CaltaDex.UI
{
    /// <summary>
    /// キャラクター顔アイコン
    /// </summary>
    public class CharacterIcon : MonoBehaviour
    {

        enum CharIconType
        {
            Body,
            Face,
            Cheek
        }

        public CharacterIcon()
        {
        }

        private List<ImageController> iconPartsList =
            new List<ImageController>();

        private void Start()
        {
            Setup();
        }

        public void Setup()
        {
            // Collects the ImageController parts of this object and its children into
            // iconPartsList; Start calls this.
            this.gameObject.GetComponentsInChildren<ImageController>(iconPartsList);
        }

        public void SetIconImage(string charName, string charBody = "", string charFace = "")
        {
            // Only the empty string is rejected; each empty part name is looked up from the
            // character's graphic data.
            if (charName == string.Empty) return;
            if (charBody == string.Empty) charBody = GetCharBodyFromGraphic(charName);
            if (charFace == string.Empty) charFace = GetCharFaceFromGraphic(charName);
            if (charBody == string.Empty || charFace == string.Empty) return;
        }

        public string GetCharBodyFromGraphic(string charName)
        {
            // The wrapper is initialized before the lookup here but not in GetCharFaceFromGraphic;
            // when both names are empty, the body lookup runs first.
            GameManager.Instance.WrapperManager.GraphicWrapper.Initialize();
            var gcc = GameManager.Instance.WrapperManager.GraphicWrapper.graphicController;
            GraphicObjectManager gom = gcc.GraphicManager;
            var graphicObj = gom.GetGraphicObject(charName);

            if (graphicObj==null)
            {
                Debug.Log("BodyNameNull");
                return string.Empty;
            }
            return graphicObj.Data.CgName;
        }

        public string GetCharFaceFromGraphic(string charName)
        {
            GraphicObjectManager gom =
                GameManager.Instance.WrapperManager.GraphicWrapper.graphicController.GraphicManager;
            var graphicObj = gom.GetGraphicObject(charName);

            if (graphicObj == null)
            {
                Debug.Log("FaceNameNull");
                return string.Empty;
            }

            return graphicObj.Data.FaceName;

        }
    }
}
