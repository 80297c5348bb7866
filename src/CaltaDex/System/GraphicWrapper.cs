namespace CaltaDex.System
{
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using CaltaDex.UI;
    using DG.Tweening;
    using UnityEngine;

    /// <summary>
    /// Puts the graphic state that the script commands keep in the command manager on screen:
    /// SetCgCurrentValue (which picture sits in which slot), SetCgPositionValue (where) and the
    /// filters and moves it is given. Pictures are read as sprites through LoadSprites from the
    /// folders RootPathManager names: a background or event CG from its BgRootPath or CgSetTable
    /// folder, a stand and its face from the character's StandRootPath folder.
    /// </summary>
    public class GraphicWrapper
    {
        private const string BgPath = "/gis/bg/";
        private const string StandPath = "gis/stand";

        /// <summary>
        /// The graphic objects on screen are in graphicController.GraphicManager.
        /// </summary>
        public GraphicActionHandler graphicController = null;

        /// <summary>
        /// Makes the graphic object list the first time, and the base positions of the background
        /// and sprite layers (PosAll 0, 0) while no position is stored. Safe to call again.
        /// </summary>
        public void Initialize()
        {
            if (this.graphicController == null)
            {
                this.graphicController = GraphicActionHandler.GetInstance();
            }
            if (this.graphicController.GraphicManager == null)
            {
                this.graphicController.GraphicManager = new GraphicObjectManager();
            }

            // \MOVE of a whole layer and \POS of PosBg or PosSp replace these entries; without
            // them there is nothing to replace.
            SetCgPositionValue positionValue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetCgPositionValue;
            if (positionValue.CgPositionValueList.Count == 0)
            {
                positionValue.SetCgPosition("PosAll", "SpNon", 0, 0);
            }
            return;
        }

        /// <summary>
        /// Removes every graphic object and the screens they are drawn on, and forgets the graphic
        /// state (pictures, positions, filters, reserved moves). Used when the game is left.
        /// </summary>
        public void Destroy()
        {
            if (this.graphicController != null && this.graphicController.GraphicManager != null)
            {
                GraphicObjectManager manager = this.graphicController.GraphicManager;
                for (int i = manager.GetObjectListCount() - 1; 0 <= i; i--)
                {
                    manager.GetGraphicObject(i).Destroy();
                }
                manager.Destroy();
                this.graphicController.GraphicManager = null;
                this.graphicController.InitializeAllWaitTime();
            }

            // Objects still fading or wiping out are no longer in the list, but they are under
            // the screens and go with them.
            if (DrawPriority.Instance.GetLastScreenBase() != null)
            {
                UnityEngine.Object.Destroy(DrawPriority.Instance.GetTargetScreen(DrawPriority.ScreenType.PosAll).Object);
            }

            SetCommandManager commandManager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            commandManager.CgCurrentValue.CgCurrentValueList.Clear();
            commandManager.SetCgPositionValue.ClearCgPositionValue();
            commandManager.FilterValue.ClearFilterValue();
            commandManager.MoveParamValue.RemoveMoveValue();
            return;
        }

        /// <summary>
        /// Makes the screen match SetCgCurrentValue: a slot that is no longer listed goes away, a
        /// listed entry not yet shown (IsDispFlag 0) is shown at its stored position and marked 1,
        /// and the stands are stacked by ZAxis. A shown CG is unlocked in the CG gallery.
        /// effectName "NORMAL", "FADE" or empty cross-fades over dispTime ms with easingName; any
        /// other name is the mask texture of a wipe that cuts the old pictures away. A dispTime of
        /// 0 or less changes the screen at once.
        /// </summary>
        public void SetDisplay(string effectName, int dispTime, string easingName)
        {
            this.Initialize();
            GraphicObjectManager manager = this.graphicController.GraphicManager;
            SetCommandManager commandManager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
            List<CgCurrentValue> cgValueList = commandManager.CgCurrentValue.CgCurrentValueList;
            DrawPriority priority = DrawPriority.Instance;

            // A wipe still running is finished first, so its old pictures are gone before new
            // ones are chosen.
            priority.GetTargetScreen(DrawPriority.ScreenType.PosAll);
            UITransition transition = priority.GetLastScreenBase().uiTransition;
            if (transition.StartFlag)
            {
                transition.FadeoutCanselCoroutine();
            }
            transition.FadeTransition = null;

            // Objects whose slot is gone, or whose slot now holds another picture, leave the list.
            List<GraphicObjectController> outgoingList = new List<GraphicObjectController>();
            for (int i = manager.GetObjectListCount() - 1; 0 <= i; i--)
            {
                GraphicObjectController graphicObj = manager.GetGraphicObject(i);
                if (graphicObj.Data.ObjSpType == DrawPriority.SpType.SpTrans || graphicObj.Data.ObjSpType == DrawPriority.SpType.SPtIME)
                {
                    continue;
                }
                CgCurrentValue cgValue = cgValueList.Find(x => this.GetSpType(x) == graphicObj.Data.ObjSpType);
                if (cgValue != null && (cgValue.IsDispFlag == 1 || cgValue.CgName == graphicObj.Data.CgName))
                {
                    continue;
                }
                manager.RemoveAtGraphicObject(i);
                outgoingList.Add(graphicObj);
            }

            // Entries not shown yet get a new object, or new face and position on the one that
            // already shows the same picture.
            List<GraphicObjectController> incomingList = new List<GraphicObjectController>();
            foreach (CgCurrentValue cgValue in cgValueList)
            {
                if (cgValue.IsDispFlag == 1)
                {
                    continue;
                }
                DrawPriority.SpType spType = this.GetSpType(cgValue);
                GraphicObjectController graphicObj = null;
                if (manager.IsGraphicObject(spType))
                {
                    graphicObj = manager.GetGraphicObject(spType);
                }
                else
                {
                    manager.AddGraphicObject(spType);
                    graphicObj = manager.GetGraphicObject(manager.GetObjectListCount() - 1);
                    incomingList.Add(graphicObj);
                }
                graphicObj.Data.EasingName = easingName;
                graphicObj.SetGraphic(cgValue.CgName, this.LoadCgSprite(cgValue), cgValue.FaceName, this.LoadFaceSprite(cgValue), cgValue.CharaName);
                Vector3 pos = this.GetPosition(commandManager.SetCgPositionValue, cgValue);
                priority.SetPositon((int)pos.x, (int)pos.y, graphicObj.transform);

                commandManager.GalleryVisualReading.SetReadingId(cgValue.CgName);
                cgValue.IsDispFlag = 1;
            }

            // 立ち絵の重なり順(ZAxisの小さい順に奥から)
            foreach (CgCurrentValue cgValue in cgValueList.OrderBy(x => x.ZAxis))
            {
                DrawPriority.SpType spType = this.GetSpType(cgValue);
                if (spType == DrawPriority.SpType.SpNon || !manager.IsGraphicObject(spType))
                {
                    continue;
                }
                manager.GetGraphicObject(spType).transform.SetAsLastSibling();
            }

            float dispSeconds = Calculator.GetCalcMillisecond(dispTime);
            if (dispTime <= 0)
            {
                foreach (GraphicObjectController graphicObj in outgoingList)
                {
                    graphicObj.Destroy();
                }
                foreach (GraphicObjectController graphicObj in incomingList)
                {
                    graphicObj.SetFadeIn(0, true);
                }
                dispSeconds = 0;
            }
            else if (this.IsFadeEffect(effectName))
            {
                foreach (GraphicObjectController graphicObj in outgoingList)
                {
                    GraphicObjectController target = graphicObj;
                    target.SetFadeOut(dispTime, () => target.Destroy());
                }
                foreach (GraphicObjectController graphicObj in incomingList)
                {
                    graphicObj.SetFadeIn(dispTime, true);
                }
            }
            else
            {
                // The old pictures go on the top screen, background first and stands in their
                // order; the new ones stand under it at full alpha and show as the mask cuts the
                // top screen away.
                foreach (GraphicObjectController graphicObj in outgoingList.OrderBy(x => x.Data.ObjSpType == DrawPriority.SpType.SpNon ? 0 : 1).ThenBy(x => x.transform.GetSiblingIndex()).ToList())
                {
                    priority.SetDammyScreenParent(graphicObj);
                }
                foreach (GraphicObjectController graphicObj in incomingList)
                {
                    graphicObj.SetFadeIn(0, true);
                }
                transition.Setup();
                transition.SetMaterial();
                transition.SetMaskTexture(effectName);
                transition.FadeOutUITransition(dispSeconds, () =>
                {
                    foreach (GraphicObjectController graphicObj in outgoingList)
                    {
                        graphicObj.Destroy();
                    }
                });
            }
            this.graphicController.SetWaitTime(GraphicActionHandler.ActionType.Display, dispSeconds);
            return;
        }

        /// <summary>
        /// Applies a filter to the objects of the target: PosAll every object, PosBg the
        /// background, PosSp with SpNon every stand, PosSp with a slot that stand only. Keeping
        /// the filter in the command manager is the caller's part.
        /// </summary>
        public void SetFilter(DrawPriority.ScreenType screenType, DrawPriority.SpType spType, string filterName, string colorCode, int alphaValue)
        {
            this.Initialize();
            foreach (GraphicObjectController graphicObj in this.GetTargetObjects(screenType, spType))
            {
                graphicObj.SetFilter(filterName, colorCode, alphaValue);
            }
            return;
        }

        /// <summary>
        /// Moves the target (as SetFilter picks it) by xPos, yPos from where it stands, over
        /// moveTime ms. A slot with no stored position first gets its present one, which
        /// \ACTPLAY adds the move to.
        /// </summary>
        public void SetMove(DrawPriority.ScreenType screenType, DrawPriority.SpType spType, int xPos, int yPos, int moveTime, string easingType)
        {
            this.Initialize();
            GraphicObjectManager manager = this.graphicController.GraphicManager;
            float moveSeconds = Calculator.GetCalcMillisecond(moveTime);

            if (spType != DrawPriority.SpType.SpNon)
            {
                SetCgPositionValue positionValue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetCgPositionValue;
                if (positionValue.GetCgPositionValue(spType.ToString()) == null)
                {
                    Vector3 pos = Vector3.zero;
                    if (manager.IsGraphicObject(spType))
                    {
                        pos = manager.GetGraphicObject(spType).transform.localPosition;
                    }
                    positionValue.ResisterCgPositionValue(DrawPriority.ScreenType.PosSp.ToString(), spType.ToString(), (int)pos.x, (int)pos.y);
                }
            }

            foreach (GraphicObjectController graphicObj in this.GetTargetObjects(screenType, spType))
            {
                // A move still running lands first, so this one starts from its end.
                graphicObj.transform.DOKill(true);
                graphicObj.Data.EasingName = easingType;
                DoTweenOperator.Instance.Move(graphicObj.gameObject, new Vector3(xPos, yPos), moveSeconds, easingType);
            }
            this.graphicController.SetWaitTime(GraphicActionHandler.ActionType.Move, moveSeconds);
            return;
        }

        /// <summary>
        /// The background is slot SpNon; a stand's slot is named by CgPositionSp.
        /// </summary>
        private DrawPriority.SpType GetSpType(CgCurrentValue cgValue)
        {
            if (cgValue.CgPosition == DrawPriority.ScreenType.PosBg.ToString())
            {
                return DrawPriority.SpType.SpNon;
            }
            return (DrawPriority.SpType)global::System.Enum.Parse(typeof(DrawPriority.SpType), cgValue.CgPositionSp);
        }

        private bool IsFadeEffect(string effectName)
        {
            string name = (effectName ?? string.Empty).ToUpperInvariant();
            return name == string.Empty || name == "NORMAL" || name == "FADE";
        }

        /// <summary>
        /// Objects in the list that the target names; SpTrans and SPtIME are never targets.
        /// </summary>
        private List<GraphicObjectController> GetTargetObjects(DrawPriority.ScreenType screenType, DrawPriority.SpType spType)
        {
            GraphicObjectManager manager = this.graphicController.GraphicManager;
            List<GraphicObjectController> targetList = new List<GraphicObjectController>();
            for (int i = 0; i < manager.GetObjectListCount(); i++)
            {
                GraphicObjectController graphicObj = manager.GetGraphicObject(i);
                DrawPriority.SpType objType = graphicObj.Data.ObjSpType;
                if (objType == DrawPriority.SpType.SpTrans || objType == DrawPriority.SpType.SPtIME)
                {
                    continue;
                }
                bool isTarget = false;
                switch (screenType)
                {
                    case DrawPriority.ScreenType.PosAll:
                        isTarget = true;
                        break;
                    case DrawPriority.ScreenType.PosBg:
                        isTarget = objType == DrawPriority.SpType.SpNon;
                        break;
                    case DrawPriority.ScreenType.PosSp:
                        isTarget = (spType == DrawPriority.SpType.SpNon) ? objType != DrawPriority.SpType.SpNon : objType == spType;
                        break;
                }
                if (isTarget)
                {
                    targetList.Add(graphicObj);
                }
            }
            return targetList;
        }

        /// <summary>
        /// Background at the PosBg position; a stand at its slot's position, else at the PosSp
        /// one; 0, 0 when nothing is stored.
        /// </summary>
        private Vector3 GetPosition(SetCgPositionValue positionValue, CgCurrentValue cgValue)
        {
            CgPositionValue position = null;
            if (cgValue.CgPosition == DrawPriority.ScreenType.PosBg.ToString())
            {
                position = positionValue.CgPositionValueList.Find(x => x.CgPosition == DrawPriority.ScreenType.PosBg.ToString());
            }
            else
            {
                position = positionValue.GetCgPositionValue(cgValue.CgPositionSp);
                if (position == null)
                {
                    position = positionValue.CgPositionValueList.Find(x => x.CgPosition == DrawPriority.ScreenType.PosSp.ToString() && x.CgPositionSp == DrawPriority.SpType.SpNon.ToString());
                }
            }
            if (position == null)
            {
                return Vector3.zero;
            }
            return new Vector3(position.PosXValue, position.PosYValue);
        }

        /// <summary>
        /// The background, CG or stand body picture of the entry.
        /// </summary>
        private Sprite LoadCgSprite(CgCurrentValue cgValue)
        {
            LoadSprites loadSprites = new LoadSprites();
            if (cgValue.CgPosition == DrawPriority.ScreenType.PosBg.ToString())
            {
                string directory = this.GetBgDirectory(cgValue.CgName);
                loadSprites.BackGround(directory, cgValue.CgName);
                return this.FindSprite(Application.streamingAssetsPath + directory, cgValue.CgName);
            }
            string standDirectory = this.GetStandDirectory(cgValue.CharaName, cgValue.CgName);
            loadSprites.StandCharaBody(standDirectory, cgValue.CgName);
            return this.FindSprite(standDirectory + "/", cgValue.CgName);
        }

        /// <summary>
        /// The face picture of a stand, from the same folder as its body; null without a face.
        /// </summary>
        private Sprite LoadFaceSprite(CgCurrentValue cgValue)
        {
            if (cgValue.CgPosition == DrawPriority.ScreenType.PosBg.ToString() || string.IsNullOrEmpty(cgValue.FaceName))
            {
                return null;
            }
            LoadSprites loadSprites = new LoadSprites();
            string standDirectory = this.GetStandDirectory(cgValue.CharaName, cgValue.CgName);
            loadSprites.StandCharaBody(standDirectory, cgValue.FaceName);
            return this.FindSprite(standDirectory + "/", cgValue.FaceName);
        }

        /// <summary>
        /// Folder under StreamingAssets, with a slash at both ends, of a background (BgRootPath)
        /// or an event CG (CgSetTable); /gis/bg/ for a name neither table has.
        /// </summary>
        private string GetBgDirectory(string cgName)
        {
            RootPathManager rootPathManager = GameManager.Instance.RootPathManager;
            string rootPath = BgPath;
            if (rootPathManager.BgRootPath.ContainsKey(cgName))
            {
                rootPath = rootPathManager.BgRootPath[cgName];
            }
            else if (rootPathManager.CgSetTable.ContainsKey(cgName))
            {
                rootPath = rootPathManager.CgSetTable[cgName];
            }
            return "/" + rootPath.Trim('/') + "/";
        }

        /// <summary>
        /// Full path, without a slash at the end, of the stand folder that StandRootPath gives
        /// for the character and stand; gis/stand for a pair it does not have.
        /// </summary>
        private string GetStandDirectory(string charaName, string cgName)
        {
            RootPathManager rootPathManager = GameManager.Instance.RootPathManager;
            string rootPath = StandPath;
            if (rootPathManager.StandRootPath.ContainsKey(charaName + cgName))
            {
                rootPath = rootPathManager.StandRootPath[charaName + cgName].charaRootPath;
            }
            return Application.streamingAssetsPath + "/" + rootPath.Trim('/');
        }

        /// <summary>
        /// ResourceManager keys loaded sprites of these folders by their path without ".png". A
        /// wildcard load may have taken a longer name, so a key in the folder whose file name
        /// starts with fileName is taken when the exact key is missing.
        /// </summary>
        private Sprite FindSprite(string folder, string fileName)
        {
            ResourceManager resourceManager = SingletonMonoBehaviour<ResourceManager>.Instance;
            Sprite sprite = resourceManager.GetSprite(folder + fileName);
            if (sprite != null)
            {
                return sprite;
            }
            foreach (KeyValuePair<string, ResourceManager.SpriteParam> pair in resourceManager.GetSpriteList())
            {
                if (pair.Key.StartsWith(folder) && Path.GetFileName(pair.Key).StartsWith(fileName))
                {
                    return pair.Value.sprite;
                }
            }
            return null;
        }
    }
}
