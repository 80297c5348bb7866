/*
 * Builds the music gallery screen. Initialize loads the track list and the layout and font data
 * from the database holder, and wires the player panel. It creates one text toggle per counted
 * track in the MusicView radio group, sizes the grid, and sets up the common UI and the extra
 * images. Selecting or releasing an unlocked toggle calls EventTextToggle, which plays that track
 * on the player panel. The player's next, previous and shuffle events move through or reorder the
 * same group. Layout data, uiMusicList and musicPlayer must be loaded before SetupMusicView runs,
 * which is why Initialize fetches them first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using CaltaDex;

namespace CaltaDex.UI
{
    /// <summary>
    /// MusicGalleryControllerクラス.
    /// </summary>
    public class MusicGalleryController : GalleryBase
    {
        private MusicPlayerController musicPlayer;
        private RadioButtonController musicView;
        private ImageController galleryMusicImage;
        private UiGalleryCount uiGalleryCount;
        /// <summary>
        /// Stays null until SetupAchievement fills it with each direct child of this object that
        /// has a TextMeshProUGUI.
        /// </summary>
        private List<TextMeshProUGUI> AchievementTexts;
        private GridLayoutGroup gridLayout;
        private UiDataSourse gridLayoutData;
        private UiDataSourse bgmPanelData;
        private FontSetting nameFontSettingData;
        private SystemCommonUI systemCommonUI;
        /// <summary>
        /// Directory prefix given to SystemCommonUI and to the DB setup of each extra image.
        /// </summary>
        private const string LastExtraDirectoryName = "extra/";

        /// <summary>
        /// Track records in database order. Position i in this list is the same i stored as a
        /// toggle's IndexValue, and its display number is i + 1.
        /// </summary>
        private List<UiMusicList> uiMusicList = new List<UiMusicList>();

        public MusicGalleryController()
        {
        }

        public override void Initialize()
        {
            base.Start();

            DebugForSetupMusic();

            UiMusicList[] uima = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUiMusicArray();
            // SetupMusicView reads this list by track position, so it has to be filled before that
            // call below.
            uiMusicList.AddRange(uima);

            gridLayoutData = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("gallery_area_nameplate");
            bgmPanelData = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("gallery_area_bgmpanel");
            nameFontSettingData = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetFontSetting("gallery_area_nameplate");

            // Sets up DOTween with safe mode on, so tweens whose targets are destroyed stop
            // without throwing, and with only errors logged.
            DG.Tweening.DOTween.Init(recycleAllByDefault: false, useSafeMode: true, logBehaviour: DG.Tweening.LogBehaviour.ErrorsOnly);

            // Found before SetupMusicView because that method subscribes to this player's next,
            // previous, shuffle and shuffle-reset events.
            musicPlayer = FindChild(gameObject, "MusicPlayerPanel").GetComponent<MusicPlayerController>();
            musicPlayer.SetupComponent(string.Empty);
            musicPlayer.PanelEvent();

            // SetupMusicView and SetupGridLayout both read gridLayoutData, which is loaded above.
            SetupMusicView();
            SetupAchievement();

            SetupGridLayout();

            systemCommonUI = FindChild(gameObject, "SystemCommonUI").GetComponent<SystemCommonUI>();
            systemCommonUI.Initialize(LastExtraDirectoryName, "gallery", "music");

            //追加オブジェクトを配置する際に使用するデータ、登録されているオブジェクトの調査
            var MusicExtraImageObject = FindChild(gameObject, "MusicExtraImage");

            // Expects children named MusicImage1, MusicImage2 and so on, up to the child count.
            // Each is configured from the DB entry of the same number: with three children, i =
            // 0..2 sets up MusicImage1..3 from gallery_music_image1..3.
            for (var i = 0; i < MusicExtraImageObject.childCount; i++)
            {
                var heirarchyValue = i + 1;
                var objName = "MusicImage" + heirarchyValue;
                var galleryName = "gallery_music_image" + heirarchyValue;
                var obj = FindChild(MusicExtraImageObject.gameObject, objName).GetComponent<ImageController>();
                CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(obj, LastExtraDirectoryName, galleryName);
            }
        }

        public void UpdateScene()
        {
        }

        public override void ChangeThumbnailSprite(int characterValue)
        {

        }

        /// <summary>
        /// 次のラジオボタンのIndexを取得する.
        /// </summary>
        /// <returns>次のラジオボタンが持つIndex値を返す</returns>
        public int GetNextActiveToggleIndex()
        {
            ToggleButtonController ActiveToggle = musicView.GetActiveToggleComponent();
            ToggleButtonController[] buttons = musicView.GetOnInteractableToggle();

            ToggleButtonController _obj = ActiveToggle;

            // Takes the first interactable toggle, in array order, whose IndexValue is above the
            // active one. If the active toggle is the last entry, it wraps to the first entry
            // instead. Example with indices 0, 2, 5: when 2 is active the result is 5, and when 5
            // is active the result is 0. If nothing matches and there is no wrap, the active index
            // is returned.
            for (int i = 0; i < buttons.Length; i++)
            {
                if (ActiveToggle.IndexValue < buttons[i].IndexValue)
                {
                    _obj = buttons[i];
                    break;
                }
            }
            if (ActiveToggle.IndexValue == buttons.Last().IndexValue)
            {
                _obj = buttons.First();
            }
            var index = _obj.IndexValue;

            return index;
        }

        /// <summary>
        /// 前のラジオボタンのIndexを取得する.
        /// </summary>
        /// <returns>前のラジオボタンが持つIndex値を返す</returns>
        public int GetPrevActiveToggleIndex()
        {
            ToggleButtonController ActiveToggle = musicView.GetActiveToggleComponent();
            ToggleButtonController[] buttons = musicView.GetOnInteractableToggle();
            // Sorted descending so the loop finds the nearest lower IndexValue. The wrap check
            // then compares against the smallest index, now the last entry, and jumps to the
            // largest. Example with indices 5, 2, 0: when 2 is active the result is 0, and when 0
            // is active the result is 5.
            buttons = buttons.OrderByDescending(x => x.IndexValue).ToArray();
            ToggleButtonController _obj = ActiveToggle;

            for (int i = 0; i < buttons.Length; i++)
            {
                if (ActiveToggle.IndexValue > buttons[i].IndexValue)
                {
                    _obj = buttons[i];
                    break;
                }
            }
            if (ActiveToggle.IndexValue == buttons.Last().IndexValue)
            {
                _obj = buttons.First();
            }

            var index = _obj.IndexValue;

            return index;
        }

        public void PrevMusic()
        {
            var index = GetPrevActiveToggleIndex();
            var _obj = musicView.GetToggleButton(index);
            // Only moves selection to the toggle; no track is played directly here.
            _obj.ToggleComponent.Select();
        }

        public void NextMusic()
        {
            var index = GetNextActiveToggleIndex();
            var _obj = musicView.GetToggleButton(index);
            _obj.ToggleComponent.Select();
        }

        public void Shuffle()
        {
            musicView.ShuffleButtonList();
        }

        public void ResetShuffle()
        {
            musicView.ShuffleResetButtonList();
        }

        /// <summary>
        /// Sets the music view.
        /// </summary>
        public void SetupMusicView()
        {
            uiGalleryCount = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetGalleryCount();


            musicView = FindChild(gameObject, "MusicView").GetComponent<RadioButtonController>();

            musicView.SetPosition(new Vector3(gridLayoutData.uigisinitialX, gridLayoutData.uigisinitialY, 0f));

            musicPlayer.onNext.AddListener(NextMusic);
            musicPlayer.onPrev.AddListener(PrevMusic);
            musicPlayer.onShuffle.AddListener(Shuffle);
            musicPlayer.onShuffleReset.AddListener(ResetShuffle);

            // The track count comes from the gallery count table, not from uiMusicList's length.
            // uiMusicList[i] is read for every i below that count.
            int musicCount = uiGalleryCount.countAllValue[(int)UiGalleryCount.CountType.Music];
            int viewCount = 1;

            for (int i = 0; i < musicCount; i++)
            {
                // viewCount is always i + 1, padded to two digits. Example: the third track shows
                // "03." plus its title, or "03.???" while it is locked.
                string viewTitleName = string.Format("{0:D2}.", viewCount) + uiMusicList[i].bgmTitle;
                if (!uiMusicList[i].galleryReadingFlag)
                {
                    //非解放時には？で表示する
                    viewTitleName = string.Format("{0:D2}.", viewCount) + "???";   
                }

                // Gives keys BgmName1, BgmName2 and so on, one per track.
                string objKeyName = string.Format("BgmName{0}", viewCount);
                var textToggleObj = UIManager.Create<TextToggleButtonController>(musicView.gameObject, objKeyName, viewTitleName, false);
                textToggleObj.Text = CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(textToggleObj.Text, "gallery_area_nameplate");
                // Resets the text to white before SetColor applies the four colors from the
                // nameplate font setting.
                textToggleObj.Text.color = new Color(1f, 1f, 1f, 1f);
                textToggleObj.SetColor(
                    nameFontSettingData.fontcolor, nameFontSettingData.fontcolor_off,
                    nameFontSettingData.fontcolor_over, nameFontSettingData.fontcolor_on
                );
                // IndexValue is the zero-based track position. The next and previous searches
                // compare it, and PrevMusic and NextMusic pass it to GetToggleButton.
                textToggleObj.IndexValue = i;
                musicView.RegisterButtonToggleGroup(textToggleObj);


                if (!uiMusicList[i].galleryReadingFlag)
                {
                    //入力不活性
                    textToggleObj.SetInteractive(false);
                }
                else
                {
                    // Locals declared in the loop body, so each lambda captures this track's file
                    // name and title.
                    var fileName = uiMusicList[i].bgmFileName;
                    var datatitle = uiMusicList[i].bgmTitle;
                    textToggleObj.onEnter.AddListener(() => { });
                    textToggleObj.onUp.AddListener(() => { this.EventTextToggle(fileName, viewTitleName, textToggleObj); });
                    textToggleObj.onSelect.AddListener(() => { this.EventTextToggle(fileName, viewTitleName, textToggleObj); });

                }

                // Only the first toggle starts switched on, even when its track is locked.
                if (viewCount == 1)
                {
                    textToggleObj.ToggleComponent.isOn = true;
                }
                viewCount++;
            }
        }

        public void EventTextToggle(string musicName, string titleName, TextToggleButtonController obj)
        {
            // Toggles that the radio group reports as not interactable are ignored.
            if (!musicView.IsInteractable(obj)) return;

            // Looks the player panel up again instead of using the musicPlayer field. The Unity
            // truthiness check skips playback when the component is missing.
            var musicController = FindChild(gameObject, "MusicPlayerPanel").GetComponent<MusicPlayerController>();

            if (musicController)
            {
                musicController.PlayMusic(musicName, titleName, true);
            }
        }

        /// <summary>
        /// SetupAchievement.
        /// </summary>
        public void SetupAchievement()
        {
            // Returns early once the list exists, so children are collected only on the first
            // call.
            if (AchievementTexts != null) return;

            AchievementTexts = new List<TextMeshProUGUI>();

            // Iterates only direct children of this object, not deeper descendants.
            foreach (Transform transform in this.transform)
            {
                TextMeshProUGUI text = transform.gameObject.GetComponent<TextMeshProUGUI>();
                if (text == null)
                {
                    continue;
                }

                AchievementTexts.Add(text);
            }
        }

        public override int GetReleaseCount()
        {
            // The released count is the number of entries in the gallery music reading list.
            int count = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryMusicReading.GalleryMusicReadingList.Count;
            return count;
        }

        public override int GetTotalCount()
        {
            // The total is the length of the loaded BGM mode table.
            int count = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadBgmMode.Length;
            return count;
        }

        public void DebugForSetupMusic()
        {
        }

        public void SetupGridLayout()
        {
            gridLayout = FindChild(gameObject, "MusicView").GetComponent<GridLayoutGroup>();
            // Cell size comes from the nameplate area's width and height. Its max and min values
            // are reused as the horizontal and vertical spacing, and the BGM panel's max value
            // sets the constraint count.
            gridLayout.cellSize = new Vector2(gridLayoutData.uigisareawidth, gridLayoutData.uigisareaheight);
            gridLayout.spacing = new Vector2(gridLayoutData.uigismaxvalue, gridLayoutData.uigisminvalue);
            gridLayout.constraintCount = bgmPanelData.uigismaxvalue; //max行
        }

        public override void ParameterReset(int selectCharaId)
        {
        }
    }

}
