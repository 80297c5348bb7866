/*
 * Drives a music-player panel. SetupComponent gathers child widgets into lists by name and order,
 * binds them to UI database entries and hover sounds, and PanelEvent then wires the click, drag
 * and value-change listeners. Each frame, Update moves the seek slider from AudioManager's current
 * time and rewrites the elapsed-time text. Playback goes through the AudioManager singleton, while
 * previous, next and shuffle are raised as UnityEvents. Volume and mute state are read from and
 * written to UserConfig.Sound, and beforeVolume keeps the last nonzero level so unmuting can
 * restore it. SetupComponent must run before PanelEvent and before the first Update, since both
 * index into the lists it fills.
 */
using CaltaDex;
using static CaltaDex.System.UserSaveData;
using CaltaDex.System;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using CaltaDex.MessageWindow;
using DG.Tweening;

namespace CaltaDex.UI
{
    public class MusicPlayerController : UIBaseObjectController
    {
        //リピート設定
        private RepeatType repeatMode = RepeatType.None;

        //ドラッグ中フラグ
        private bool dragFlag = false;

        //最後までいったか
        private bool finishFlag = false;

        //ミュートフラグ
        private bool muteFlag = false;

        /// <summary>
        /// Enum.GetName(typeof(MultiObjectType), i) picks the child by name, so member order fixes
        /// list order: RepeatMultiToggleObject becomes multiButtonList[0] and
        /// PlayBackMultiToggleObject becomes multiButtonList[1].
        /// </summary>
        private enum MultiObjectType
        {
            RepeatMultiToggleObject,
            PlayBackMultiToggleObject
        }

        /// <summary>
        /// Member order fixes panelSliderList order: index 0 is the seek slider and index 1 is the
        /// volume slider.
        /// </summary>
        private enum SliderObjectType
        {
            MusicSliderObject,
            VolumeSliderObject
        }

        /// <summary>
        /// ShuffleToggle becomes panelToggleList[0], the only toggle the rest of the class reads.
        /// </summary>
        private enum ToggleObjectType
        {
            ShuffleToggle,
        }

        private List<MultiToggleButtonController> multiButtonList = new List<MultiToggleButtonController>();
        /// <summary>
        /// Direct children in sibling order. The code assumes index 0 rewind, 1 stop, 2
        /// fast-forward, 3 volume and 4 the mute icon, whose visibility stands for the mute state.
        /// </summary>
        private List<ButtonController> panelButtonList = new List<ButtonController>();
        private List<ToggleButtonController> panelToggleList = new List<ToggleButtonController>();
        private List<SliderController> panelSliderList = new List<SliderController>();
        /// <summary>
        /// Direct-child texts in sibling order: 0 title, 1 elapsed time, 2 volume percent.
        /// </summary>
        private List<TextMeshProUGUI> panelTextList = new List<TextMeshProUGUI>();

        public UnityEvent onPrev = new UnityEvent();
        public UnityEvent onNext = new UnityEvent();
        public UnityEvent onShuffle = new UnityEvent();
        public UnityEvent onShuffleReset = new UnityEvent();
        public UnityEvent showDialog = new UnityEvent();

        private bool exitFlag = false;

        // 前回のダイレクトリ階層、空白は一番上の階層
        [SerializeField]
        const string LastDirectoryName = "extra/";

        /// <summary>
        /// Last nonzero BGM volume. It is seeded from config in SetupComponent, updated when a
        /// volume drag ends, and used to restore the level after unmuting.
        /// </summary>
        private int beforeVolume;
        private Coroutine currentCoroutine = null;
        private Coroutine finishCoroutine = null;
        /// <summary>
        /// Handle to the running AllPlayMusic watcher, kept so RepeatModeBranch can stop the old
        /// one before it starts another.
        /// </summary>
        private Coroutine playAllCoroutine = null;

        /// <summary>
        /// Slider first, then text: UpdateTimeText derives the time from the slider value that
        /// MusicPlayAndPuse has just written.
        /// </summary>
        private void Update()
        {
            MusicPlayAndPuse();
            UpdateTimeText();
        }

        public void Initialize()
        {
        }

        public override void SetupComponent(string imageUIName)
        {
            base.SetupComponent(imageUIName);

            // The component count only sets how many times the loop runs. The component itself is
            // found by enum name, so list order follows MultiObjectType, not the hierarchy.
            var multiToggleObjectList = gameObject.GetComponentsInChildren<MultiToggleButtonController>();

            for (int i = 0; i < multiToggleObjectList.Length; i++)
            {
                multiButtonList.Add(FindChild(gameObject, Enum.GetName(typeof(MultiObjectType), i)).GetComponent<MultiToggleButtonController>());
            }

            // The count check keeps a repeated setup from adding the same buttons twice. Iterating
            // a Transform visits only its immediate children.
            if (panelButtonList.Count == 0)
            {
                foreach (Transform objT in this.transform)
                {
                    var t = objT.GetComponent<ButtonController>();
                    if (t == null)
                    {
                        continue;
                    }
                    panelButtonList.Add(t);
                }
            }

            var toggleObjectList = gameObject.GetComponentsInChildren<ToggleButtonController>();
            for (int i = 0; i < toggleObjectList.Length; i++)
            {
                panelToggleList.Add(FindChild(gameObject, Enum.GetName(typeof(ToggleObjectType), i)).GetComponent<ToggleButtonController>());
            }

            var sliderObjectList = gameObject.GetComponentsInChildren<SliderController>();
            for (int i = 0; i < sliderObjectList.Length; i++)
            {
                panelSliderList.Add(FindChild(gameObject, Enum.GetName(typeof(SliderObjectType), i)).GetComponent<SliderController>());
            }

            if (panelTextList.Count == 0)
            {
                foreach (Transform objT in this.transform)
                {
                    var t = objT.gameObject.GetComponent<TextMeshProUGUI>();
                    if (t == null)
                    {
                        continue;
                    }
                    panelTextList.Add(t);
                }
            }

            // Index 0 is play and index 1 is pause, which matches ChangePlayingMusicIcon's
            // SetActive(0, play) and SetActive(1, pause).
            var multiButtonUigisName = new string[]{
                "gallery_btn_play",
                "gallery_btn_pause"
            };

            // One key per repeat state. The active index is later cast straight to RepeatType in
            // UpdateRepeatMode, so this order must match that enum.
            var multiRepeatButtonUigisName = new string[]{
                "gallery_btn_repeat",
                "gallery_btn_repeat",
                "gallery_btn_1repeat"
            };

            //マルチ型の再生関係
            DBUtility.GetInstance().UISetupFromDB(multiButtonList[1], LastDirectoryName, multiButtonUigisName);
            DBUtility.GetInstance().UISetupFromDB(multiButtonList[0], LastDirectoryName, multiRepeatButtonUigisName);

            //リピートOFFをダミーしておく
            multiButtonList[0].SetReflectionSprite(1, UIImageState.On);
            multiButtonList[0].SetReflectionSprite(2, UIImageState.On);

            for (int i = 0; i < multiButtonUigisName.Length; i++)
            {
                // Copying i gives each lambda its own index. A captured for-loop variable is
                // shared by all iterations and would read its final value.
                var buttonIndex = i;
                multiButtonList[1].MultiToggleButtons[i].onEnter.AddListener(() =>
                {
                    NormalButtonSelect(multiButtonUigisName[buttonIndex]);
                });

                multiButtonList[1].MultiToggleButtons[i].onExit.AddListener(() =>
                {
                    exitFlag = false;
                });
            }

            for (int i = 0; i < multiRepeatButtonUigisName.Length; i++)
            {
                var buttonIndex = i;
                multiButtonList[0].MultiToggleButtons[i].onEnter.AddListener(() =>
                {
                    NormalButtonSelect(multiRepeatButtonUigisName[buttonIndex]);
                });

                multiButtonList[0].MultiToggleButtons[i].onExit.AddListener(() =>
                {
                    exitFlag = false;
                });
            }

            //前、停止、次ボタン
            DBUtility.GetInstance().UISetupFromDB(panelButtonList[0], LastDirectoryName, "gallery_btn_rew");
            DBUtility.GetInstance().UISetupFromDB(panelButtonList[1], LastDirectoryName, "gallery_btn_stop");
            // Keys follow the fixed sibling order assumed for panelButtonList: 0 rewind, 1 stop, 2
            // fast-forward.
            DBUtility.GetInstance().UISetupFromDB(panelButtonList[2], LastDirectoryName, "gallery_btn_ff");

            //ボリュームミュート
            DBUtility.GetInstance().UISetupFromDB(panelButtonList[3], LastDirectoryName, "gallery_btn_volume");
            DBUtility.GetInstance().UISetupFromDB(panelButtonList[4], LastDirectoryName, "gallery_btn_volume_mute");

            //前、停止、次ボタン
            panelButtonList[0].onEnter.AddListener(() =>
            {
                NormalButtonSelect("gallery_btn_rew");
            });
            panelButtonList[1].onEnter.AddListener(() =>
            {
                NormalButtonSelect("gallery_btn_stop");
            });
            panelButtonList[2].onEnter.AddListener(() =>
            {
                NormalButtonSelect("gallery_btn_ff");
            });
            panelButtonList[3].onEnter.AddListener(() =>
            {
                NormalButtonSelect("gallery_btn_volume");
            });
            panelButtonList[4].onEnter.AddListener(() =>
            {
                NormalButtonSelect("gallery_btn_mute");
            });

            DBUtility.GetInstance().UISetupFromDB(panelToggleList[0], LastDirectoryName, "gallery_btn_shuffle");
            panelToggleList[0].onEnter.AddListener(() =>
            {
                NormalButtonSelect("gallery_btn_shuffle");
            });

            DBUtility.GetInstance().UISetupFromDB(panelSliderList[0], LastDirectoryName, "gallery_music");
            DBUtility.GetInstance().UISetupFromDB(panelSliderList[1], LastDirectoryName, "gallery_volume");

            panelSliderList[0].onEnter.AddListener(() =>
            {
                NormalButtonSelect("gallery_music");
            });

            panelSliderList[1].onEnter.AddListener(() =>
            {
                NormalButtonSelect("gallery_volume");
            });

            //タイトル名
            DBUtility.GetInstance().UISetupFromDB(panelTextList[0], "gallery_area_musicname");
            //経過時間
            DBUtility.GetInstance().UISetupFromDB(panelTextList[1], "gallery_area_musictime");
            //ボリューム値
            DBUtility.GetInstance().UISetupFromDB(panelTextList[2], "gallery_area_musicvolume");

            AudioManager audioManager = SingletonMonoBehaviour<AudioManager>.Instance;

            // Find takes the first entry with title_call == 1. Its button_index is zero-padded to
            // two digits, so 3 gives "03." in front of the current BGM title.
            var bgModeData = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadBgmMode.ToList().Find(x => x.title_call == 1);
            SetTitleText(string.Format("{0:D2}.", bgModeData.button_index) + SingletonMonoBehaviour<AudioManager>.Instance.BgmTitle());

            for (var i = 0; i < panelToggleList.Count; i++)
            {
                panelToggleList[i].SetIsOn(false);
            }

            var isBaseVolume = UserConfig.Sound.isMasterVol;

            beforeVolume = UserConfig.Sound.BgmValue;

            // When either the master or the BGM sound is off in config, playback is stopped and
            // the mute icon is shown, so the panel opens in a muted state.
            if (!isBaseVolume || !UserConfig.Sound.isBgm)
            {
                StopMusic();
                panelButtonList[4].SetActive(true);
                multiButtonList[1].SetIsChange(true);
            }

            UpdateVolumeText();
        }

        /// <summary>
        /// Looks up the uigis record for the key, loads its cursor sound into system SE slot 0 and
        /// plays it. The onEnter listeners use it as the hover sound.
        /// </summary>
        private void NormalButtonSelect(string buttonUigisStr)
        {
            exitFlag = true;
            var buttonUigisName = buttonUigisStr;
            var dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            var uiGis = dataBaseHolder.GetUigis(buttonUigisName);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uiGis.uigissndcursorfilename, 0);

            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// Same as NormalButtonSelect, but it loads the record's click sound instead of the cursor
        /// sound.
        /// </summary>
        private void ButtonClick(string buttonUigisStr)
        {
            var buttonUigisName = buttonUigisStr;
            var dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            var uiGis = dataBaseHolder.GetUigis(buttonUigisName);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uiGis.uigissndclickfileName, 0);

            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// Bound to the play button's onUp. While sound is disabled in config, it asks to unmute
        /// instead of playing.
        /// </summary>
        public void CanPlayMusic()
        {
            if (!UserConfig.Sound.isMasterVol || !UserConfig.Sound.isBgm)
            {
                ShowMuteReleaseDialog();
            }
            else
            {
                PlayMusic();
            }
        }

        /// <summary>
        /// The guard is repeated because MuteReleaseCoroutine calls this directly after setting
        /// both config flags true. A paused track resumes where it stopped. Otherwise the config
        /// volume is applied and the loop BGM starts, and RepeatModeBranch then reapplies the loop
        /// flag or the repeat-all watcher.
        /// </summary>
        public void PlayMusic()
        {
            if (!UserConfig.Sound.isMasterVol || !UserConfig.Sound.isBgm)
            {
                ShowMuteReleaseDialog();
            }
            else
            {
                finishFlag = false;

                if (currentCoroutine != null)
                {
                    StopCoroutine(currentCoroutine);
                }

                if (SingletonMonoBehaviour<AudioManager>.Instance.PauseFlagBGM)
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.UnPauseBGM();
                }
                else
                {
                    SingletonMonoBehaviour<AudioManager>.Instance.SetConfigVolumeBGM();
                    SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
                }

                RepeatModeBranch();
                ChangePlayingMusicIcon(true, false, true);
            }
        }

        /// <summary>
        /// Switches to a new track without the mute check. With isImmediate false, only the title
        /// and finishFlag change, and playback is left alone.
        /// </summary>
        public void PlayMusic(string musicName, string titleName, bool isImmediate = true)
        {
            finishFlag = false;

            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }

            SetTitleText(titleName);

            if (isImmediate)
            {
                // Called before the new track starts, so the icon changes only if AudioManager
                // reports not playing at that moment.
                ChangePlayingMusicIcon(false, false, true);
                SingletonMonoBehaviour<AudioManager>.Instance.MusicGalleryChangeSound(musicName);
                SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
                RepeatModeBranch();
            }
        }

        public void StopMusic()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.ForcedStopBGM();
            // default for a float is 0, so the seek bar snaps to the start.
            panelSliderList[0].SliderComponent.value = default;
            ChangePlayingMusicIcon(false, true, false);
        }

        public void PauseMusic()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PauseBGM();

            ChangePlayingMusicIcon(false, true, false);
        }

        //プレイ中はプレイ止めのアイコンにする処理
        public void ChangePlayingMusicIcon(bool isPlayingFlag, bool playActiveFlag, bool pauseActiveFlag)
        {
            // The icons change only when AudioManager's PlayFlag equals isPlayingFlag. For
            // example, StopMusic passes (false, true, false): after a forced stop with PlayFlag
            // false, play is shown and pause is hidden.
            var playMultiButton = multiButtonList[1];

            if (SingletonMonoBehaviour<AudioManager>.Instance.PlayFlag == isPlayingFlag)
            {
                playMultiButton.SetActive(0, playActiveFlag);
                playMultiButton.SetActive(1, pauseActiveFlag);
            }
        }

        /// <summary>
        /// Every call adds listeners again, so calling this twice makes each handler fire twice.
        /// Call it once after SetupComponent.
        /// </summary>
        public void PanelEvent()
        {
            SetEventPanelButton();

            EventMultiRepeat();

            EventMultiPlayback();

            EventVolumeMute();

            EventMusicSlider();

            EventVolumeSlider();

            EventShuffle();
        }

        public void SetEventPanelButton()
        {
            for (var i = 0; i < panelButtonList.Count; i++)
            {
                var objectIndex = i;
                // This fires on button release.
                panelButtonList[objectIndex].onUp.AddListener(() =>
                {
                    OnButtonUpEvent(panelButtonList[objectIndex]);
                });
            }
        }
        public void OnButtonUpEvent(ButtonController buttonObj)
        {
            // Dispatch uses the GameObject name, so a child renamed in the scene falls through to
            // default and does nothing.
            switch (buttonObj.name)
            {
                case "PreviousButton":
                    onPrev?.Invoke();
                    break;
                case "NextButton":
                    onNext?.Invoke();
                    break;
                case "StopButton":
                    StopMusic();
                    break;
                case "VolumeButton":
                    MuteVolumeIconChange();
                    break;
                default:
                    break;
            }

            Debug.Log(buttonObj.name + " onDown!");
        }

        //リピートの制御
        public void EventMultiRepeat()
        {
            var repeatMultiObject = multiButtonList[0];

            repeatMultiObject.onValueChanged.AddListener(UpdateRepeatMode);
        }

        public void UpdateRepeatMode()
        {
            // The active toggle index becomes the repeat mode directly; for example, index 2
            // becomes (RepeatType)2.
            var isClickButtonIndex = multiButtonList[0].GetActiveButtonIndex();
            repeatMode = (RepeatType)isClickButtonIndex;

            RepeatModeBranch();
        }

        //再生制御
        public void EventMultiPlayback()
        {
            // Objectone (play) goes through CanPlayMusic so the mute check runs, and Objecttwo
            // (pause) pauses.
            multiButtonList[1].MultiToggleButtons[(int)MultiToggleButtonController.MultiToggleButtonType.Objectone].onUp.AddListener(CanPlayMusic);
            multiButtonList[1].MultiToggleButtons[(int)MultiToggleButtonController.MultiToggleButtonType.Objecttwo].onUp.AddListener(PauseMusic);

            // Turns the seek slider into a 0–1 fraction, which is the scale MusicPlayAndPuse
            // writes. Because the block runs only while wholeNumbers is true, a later call leaves
            // the range alone.
            if (panelSliderList[0].SliderComponent.wholeNumbers)
            {
                panelSliderList[0].SliderComponent.wholeNumbers = false;
                panelSliderList[0].SetMinMaxValue(0, 1);
                panelSliderList[0].SliderComponent.value = default;
            }

            ChangePlayingMusicIcon(true, false, true);
        }

        //音楽再生位置操作
        public void EventMusicSlider()
        {
            panelSliderList[0].EventHandler.onUp.AddListener(() => { MusicDown(); });
            panelSliderList[0].EventHandler.onDrag.AddListener(() => { MusicDrag(); });
            panelSliderList[0].EventHandler.onEndDrag.AddListener(MusicEndDrag);
        }

        //ドラッグ中はスライダーの位置を保持する
        public void MusicDrag()
        {
            // dragFlag stops MusicPlayAndPuse from overwriting the handle. GetMusicTime is slider
            // × length, so dividing by length gives back the slider value: 0.25 on a 200 s clip
            // gives 50/200 = 0.25. With no clip loaded, GetMusicTime is 0 and the handle drops to
            // 0.
            dragFlag = true;
            var sliderValue = GetMusicTime() / SingletonMonoBehaviour<AudioManager>.Instance.AudioLength;
            panelSliderList[0].SliderComponent.value = sliderValue;
        }

        //ドラッグ終了時に再生位置を反映する
        public void MusicEndDrag()
        {
            // The seek is applied only while playing, as slider × length: 0.5 on a 180 s clip
            // seeks to 90 s. While stopped, the handle just stays where it was dropped.
            dragFlag = false;

            if (!SingletonMonoBehaviour<AudioManager>.Instance.PlayFlag)
            {
                return;
            }

            SingletonMonoBehaviour<AudioManager>.Instance.AudioNowTime = GetMusicTime();
        }

        public void MusicDown()
        {
            // Without an intro or loop clip, the pointer-up rewrite is skipped and the handle
            // stays where it is.
            if (!IsBgmClip())
            {
                return;
            }

            var sliderValue = GetMusicTime() / SingletonMonoBehaviour<AudioManager>.Instance.AudioLength;
            panelSliderList[0].SliderComponent.value = sliderValue;
        }

        //ミュートボタン
        public void EventVolumeMute()
        {
        }

        public void MuteVolumeIconChange()
        {
            // The mute icon's visibility is the mute state. Muting sets the slider to 0. Unity's
            // Slider raises onValueChanged on a real change, so VolumeSliderChange then writes 0
            // to BgmValue.
            if (!panelButtonList[4].ButtonComponent.IsActive())
            {
                panelButtonList[4].SetActive(true);
                panelSliderList[1].SliderComponent.value = default;
                UpdateVolumeText();
                return;
            }

            panelButtonList[4].SetActive(false);

            // Unmute restores BgmValue, or beforeVolume when BgmValue is 0, or 1 when both are 0.
            // For example, BgmValue 0 with beforeVolume 60 sets the slider to 60.
            var musicVariableVolume = UserConfig.Sound.BgmValue; ;
            // 音量0の状態から、ミュートボタンを押した場合に画面をミュートにしてからミュートを解除すると、再度BGMが鳴るのを修正
            if (musicVariableVolume == 0)
            {
                if (beforeVolume != 0)
                {
                    musicVariableVolume = beforeVolume;
                }
                else
                {
                    musicVariableVolume = 1;
                    beforeVolume = 1;
                }

            }
            panelSliderList[1].SliderComponent.value = musicVariableVolume;
            UpdateVolumeText();
        }

        /// <summary>
        /// false zeroes the slider. true restores BgmValue or, when that is 0, beforeVolume, and
        /// writes it back to config. Unlike MuteVolumeIconChange there is no fallback to 1, so a
        /// beforeVolume of 0 leaves the slider at 0.
        /// </summary>
        public void MuteToggleValueChanged(bool value)
        {
            if (!value)
            {
                panelSliderList[1].SliderComponent.value = default;
            }
            else if (value)
            {
                #region ミュートを解除したときの値を戻す処理
                //前回のボリューム値
                var musicVariableVolume = UserConfig.Sound.BgmValue;
                if (musicVariableVolume == 0)
                {
                    musicVariableVolume = beforeVolume;
                    UserConfig.Sound.BgmValue = musicVariableVolume;
                }

                panelSliderList[1].SliderComponent.value = musicVariableVolume;
                #endregion
            }

            UpdateVolumeText();
        }
        // 一定時間後にActionを実行
        public IEnumerator DelayMethod(float delayFlame, Action action)
        {
            // WaitForSeconds uses scaled time, so the argument is in seconds and a zero timeScale
            // stalls the action.
            yield return new WaitForSeconds(delayFlame);
            action();
        }

        public void EventVolumeSlider()
        {
            // The value is set before the listener is added, so this first assignment doesn't run
            // VolumeSliderChange.
            panelSliderList[1].SliderComponent.value = UserConfig.Sound.BgmValue;

            panelSliderList[1].SliderComponent.onValueChanged.AddListener(VolumeSliderChange);

            panelSliderList[1].EventHandler.onEndDrag.AddListener(OnVolumeEndDrag);
        }

        public void VolumeSliderChange(float value)
        {
            // The config stores the truncated value while AudioManager gets the float: 42.7 is
            // saved as 42. A truncated 0 shows the mute icon, anything else hides it.
            UserConfig.Sound.BgmValue = (int)value;
            SingletonMonoBehaviour<AudioManager>.Instance.ChangeVolumeBGM(value);

            if ((int)value == 0)
            {
                panelButtonList[4].SetActive(true);
            }
            else
            {
                panelButtonList[4].SetActive(false);
            }

            UpdateVolumeText(); // 強制的にミュートにしたときにボリュームのテキストをミュートにする
        }
        public void OnVolumeEndDrag()
        {
            // Only a nonzero end-of-drag level is remembered, so dragging to 0 keeps the previous
            // level for a later unmute.
            var volume = panelSliderList[1].GetValue();
            if (volume != 0) beforeVolume = volume;
        }

        public void EventShuffle()
        {
            panelToggleList[0].ToggleComponent.onValueChanged.AddListener(Shuffle);
        }

        public void Shuffle(bool value)
        {
            // Checking the toggle raises onShuffle and unchecking it raises onShuffleReset.
            // Reordering the playlist is left to the listeners.
            if (value)
            {
                onShuffle?.Invoke();
            }
            else
            {
                onShuffleReset?.Invoke();
            }
        }

        //引数で取ってきた値をシステムボリュームにセットする
        public void SetVolume(int value)
        {
        }

        //sliderの値を進めてくれる
        public void MusicPlayAndPuse()
        {
            // While dragging, the user's handle position wins over the playback position.
            if (dragFlag)
            {
                return;
            }

            if (finishFlag)
            {
                return;
            }

            // Current time over clip length: 40 s into a 160 s clip gives 0.25.
            var sliderValue = (SingletonMonoBehaviour<AudioManager>.Instance.AudioNowTime / SingletonMonoBehaviour<AudioManager>.Instance.AudioLength);
            panelSliderList[0].SliderComponent.value = sliderValue;

            //曲が終わっているかどうかの判定が取れないせいで1ループ
            var isIntroPlaying = SingletonMonoBehaviour<AudioManager>.Instance.IntroIsPlayingBGM;
            var isLoopPlaying = SingletonMonoBehaviour<AudioManager>.Instance.LoopIsPlayingBGM;

            //曲が終了したらアイコンを戻す
            if (!isIntroPlaying && !isLoopPlaying && repeatMode == RepeatType.None)
            {
                ChangePlayingMusicIcon(false, true, false);
            }
        }

        //曲の再生時間を取ってくる
        public float GetMusicTime()
        {
            // Slider fraction times clip length gives seconds: 0.5 × 240 = 120. Without any clip
            // the result is 0.
            var musicRate = panelSliderList[0].SliderComponent.value;

            if (!IsBgmClip())
            {
                return default;
            }

            var musicLength = SingletonMonoBehaviour<AudioManager>.Instance.AudioLength;

            var getTime = musicLength * musicRate;

            return getTime;
        }

        public void SetTitleText(string titleName)
        {
            panelTextList[0].text = titleName;
        }

        public void UpdateTimeText()
        {
            if (finishFlag)
            {
                panelTextList[1].text = string.Format("{0}/{1}", GetCurrentMusicTimeCaption(), GetCurrentMusicTimeCaption());
            }
            else
            {
                // Outside finishFlag, only the elapsed time is shown, computed from the slider
                // rather than from AudioNowTime.
                var clipTime = SingletonMonoBehaviour<AudioManager>.Instance.AudioNowTime;
                var nowPlayingTime = GetCurrentPlayingTimeCaption();
                panelTextList[1].text = string.Format("{0}", nowPlayingTime);
            }
        }

        //現在の再生時間を60で切り捨てしている合計時間
        public string GetCurrentPlayingTimeCaption()
        {
            // Whole minutes and zero-padded whole seconds, both truncated: 125.7 s shows as
            // "2:05".
            return string.Format("{0}:{1:00}", (int)(GetMusicTime() / 60), (int)(GetMusicTime() % 60));
        }

        //曲の再生時間を60で切り捨てしている合計時間
        public string GetCurrentMusicTimeCaption()
        {
            // With no clip loaded this gives "0:00". With a clip it returns an empty string.
            if (!IsBgmClip())
            {
                return string.Format("{0}:{1:00}", 0, 0);
            }
            return string.Format("");
        }

        public void UpdateVolumeText()
        {
            // While the mute icon is showing, the text is forced to "0%" whatever the stored
            // volume is.
            if (panelButtonList[4].ButtonComponent.IsActive())
            {
                panelTextList[2].text = string.Format("0%");
                return;
            }

            var volume = UserConfig.Sound.BgmValue;
            // A stored 0 shows the remembered level, so BgmValue 0 with beforeVolume 70 displays
            // "70%".
            if (volume == 0) volume = beforeVolume;
            panelTextList[2].text = volume.ToString() + "%";
        }

        //リピートボタンの切り替えを処理を分岐させる
        public void RepeatModeBranch()
        {
            // Stopping the old watcher first keeps at most one AllPlayMusic running when the mode
            // or the track changes.
            if (playAllCoroutine != null)
            {
                StopCoroutine(playAllCoroutine);
            }

            switch (repeatMode)
            {
                case RepeatType.None:
                    SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = false;
                    break;
                case RepeatType.All:
                    // Repeat-all turns off the engine's own looping and relies on the watcher to
                    // move on to the next track.
                    playAllCoroutine = StartCoroutine(AllPlayMusic());
                    SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = false;
                    break;
                case RepeatType.Single:
                    SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = true;
                    break;
                default:
                    break;
            }
        }

        public IEnumerator AllPlayMusic()
        {
            while (true)
            {
                // Waits until neither the intro nor the loop source plays. It then restores the
                // play icon and raises onNext once, and the break ends the watcher. The next
                // PlayMusic starts a new one through RepeatModeBranch.
                yield return new WaitUntil(() => !SingletonMonoBehaviour<AudioManager>.Instance.IntroIsPlayingBGM && !SingletonMonoBehaviour<AudioManager>.Instance.LoopIsPlayingBGM);

                ChangePlayingMusicIcon(false, true, false);

                onNext?.Invoke();
                break;
            }
            yield return null;
        }

        public void PanelObjectDebugLog()
        {
            // Logs one widget name from each of the slider, button and text lists.
            Debug.Log(panelSliderList[0].name);
            Debug.Log(panelButtonList[1].name);
            Debug.Log(panelTextList[1].name);
        }

        public void MuteRelease()
        {
            Debug.Log("ミュート状態を解除しますか？");
        }

        public void SetFinishCoroutine()
        {

        }

        public void StopFinishCoroutine()
        {

        }

        /// <summary>
        /// When dialogs are on in config, the release runs only on the Yes button. Otherwise it
        /// runs at once.
        /// </summary>
        public void ShowMuteReleaseDialog()
        {
            // 4月26日追加 音楽を流せない旨の確認画面 ここから
            if (UserConfig.System.isShowDialog)
            {
                GameManager.Instance.DialogManager.Create("MusicPlay_Click", null, null);
                GameManager.Instance.DialogManager.SetYesButtonEvent(() =>
                {
                    MuteReleaseCoroutine();
                });
            }
            else
            {
                MuteReleaseCoroutine();
            }
            // 4月26日実装 ここまで
        }

        // 4月26日 ミュート解除するためのメソッド作成（再生ボタンを２重がけしているような感じ）
        private void MuteReleaseCoroutine()
        {
            // Runs synchronously. The config flags are set true before PlayMusic so that its guard
            // passes instead of reopening the dialog. ChangeVolumeBGM gets 100 without BgmValue or
            // the volume slider changing.
            multiButtonList[1].SetIsChange(false);
            multiButtonList[1].ChangeToggleButton();
            panelButtonList[4].gameObject.SetActive(false);
            UserConfig.Sound.isBgm = true;
            UserConfig.Sound.isMasterVol = true;
            SingletonMonoBehaviour<AudioManager>.Instance.ChangeMuteBGM(false);
            SingletonMonoBehaviour<AudioManager>.Instance.ChangeVolumeBGM(100);
            PlayMusic();
        }

        public bool IsBgmClip()
        {
            // true when either an intro or a loop clip is assigned. The slider and time code treat
            // false as "no track".
            if (AudioManager.Instance.LoopClip == null && AudioManager.Instance.IntroClip == null) return false;
            return true;
        }
    }
}
