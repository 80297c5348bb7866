using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;
using CaltaDex;
using CaltaDex.System;

namespace CaltaDex.UI
{
    /// <summary>
    /// サウンド管理クラス. The one front for every sound of the game: BGM through AudioController,
    /// SE through SoundEffectController, system SE through SysSeController, and the ambient SE and
    /// voice sources it keeps itself. Each kind plays through its own child object and its own
    /// group of the audio mixer ("BGM", "SoundEffect", "SystemSE", "AmbientSE", "Voice"); an
    /// effect moves a kind to the mixer group that the effector table names. Volumes are the
    /// percentages of the user config (master times the kind's own volume, 0 when either switch
    /// is off) times the percentage the script or the screen asks for. Clips come from the
    /// SoundResourceManager, from the folders under StreamingAssets named below.
    /// </summary>
    public class AudioManager : SingletonMonoBehaviour<AudioManager>
    {
        #region 定数
        /// <summary>ミキサーのアセット</summary>
        private const string AudioMixerPath = "Sound/AudioMixer";
        /// <summary>ミキサーグループ名</summary>
        private const string BgmMixerName = "BGM";
        private const string SeMixerName = "SoundEffect";
        private const string SysSeMixerName = "SystemSE";
        private const string AmbSeMixerName = "AmbientSE";
        private const string VoiceMixerGroupName = "Voice";
        /// <summary>ファイルの場所 (BGM and SE are read by their controllers from /sound/bgm/ and /sound/se/)</summary>
        private const string SysSe_SoundPath = "/sound/system/";
        private const string AmbSe_SoundPath = "/sound/ambient/";
        private const string Voice_SoundPath = "/sound/voice/";
        #endregion

        /// <summary>
        /// One voice source with what was set up on it.
        /// </summary>
        private class VoiceChannel
        {
            public AudioSource source;
            public string voiceName = string.Empty;     // 再生するボイス
            public float volumeValue = 100;             // 音量(%)
            public int fadeTime;                        // フェードイン時間(ms)
        }

        private AudioMixer audioMixer;

        //BGM
        private AudioController audioController;

        //SE
        private SoundEffectController seController;

        //システムSE
        private SysSeController sysSeController;
        private AudioSource sysSeSource;
        private int sysSeVolumeValue = 100;
        private int sysSeFadeTime;

        //環境音
        private AudioSource ambSource;
        private string ambSoundName = string.Empty;
        private int ambVolumeValue = 100;
        private int fadeTimeAmbSE;

        //ボイス
        private GameObject voiceObject;
        private AudioMixerGroup voiceMixerGroup;
        private Dictionary<int, VoiceChannel> voiceChannelTable = new Dictionary<int, VoiceChannel>();
        private VoiceChannel nonChannelVoice;

        #region 初期化
        /// <summary>
        /// 初期化: makes the players and their sources and joins each to its mixer group. Needs
        /// neither the database nor the user config; volumes are read when a sound is set up.
        /// </summary>
        public void Init()
        {
            DontDestroyOnLoad(gameObject);

            audioMixer = Resources.Load<AudioMixer>(AudioMixerPath);

            audioController = CreateChild(BgmMixerName).AddComponent<AudioController>();
            audioController.Init(audioMixer, BgmMixerName);

            seController = CreateChild(SeMixerName).AddComponent<SoundEffectController>();
            seController.Init(audioMixer, SeMixerName);
            seController.SetSoundEffectController();

            sysSeController = CreateChild(SysSeMixerName).AddComponent<SysSeController>();
            sysSeController.Initialize();
            sysSeController.Setup();
            sysSeSource = sysSeController.GetComponent<AudioSource>();
            sysSeSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups(SysSeMixerName)[0];

            ambSource = CreateChild(AmbSeMixerName).AddComponent<AudioSource>();
            ambSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups(AmbSeMixerName)[0];

            voiceObject = CreateChild(VoiceMixerGroupName);
            voiceMixerGroup = audioMixer.FindMatchingGroups(VoiceMixerGroupName)[0];
            nonChannelVoice = CreateVoiceChannel();
        }

        private GameObject CreateChild(string childName)
        {
            GameObject child = new GameObject(childName);
            child.transform.SetParent(transform, false);
            return child;
        }
        #endregion

        #region 全体
        /// <summary>
        /// すべてのサウンドを止める: BGM, SE, ambient SE and voices. With isForced the BGM stops at
        /// once; otherwise it fades out over FadeTimeBGM. A paused BGM is resumed first so that it
        /// can stop. System SE is left alone, so the click that led here still sounds.
        /// </summary>
        public void AllStopSound(bool isForced)
        {
            if (audioController.introPauseFlag || audioController.loopPauseFlag)
            {
                audioController.UnPauseBGM();
            }
            audioController.StopBGM(isForced);

            seController.StopSE(0, 0);

            ambSoundName = string.Empty;
            StopAmbSource();

            StopVoice();
            StopVoice_NonChannel();
        }

        /// <summary>
        /// The clip of that file, loaded through the SoundResourceManager; null when the name is
        /// empty or no such file is there. The clip is named after the file.
        /// </summary>
        private AudioClip LoadClip(string soundPath, string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }

            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;
            if (!soundResourceManager.AddAudioClip(soundPath, fileName))
            {
                return null;
            }

            AudioClip clip = soundResourceManager.GetAudioClip(fileName);
            if (clip != null)
            {
                clip.name = fileName;
            }
            return clip;
        }

        /// <summary>
        /// Stops the source and frees its clip from the SoundResourceManager.
        /// </summary>
        private void ReleaseClip(AudioSource source)
        {
            source.Stop();
            if (source.clip != null)
            {
                GameManager.Instance.SoundResourceManager.DestroyAudioClip(source.clip.name);
            }
            source.clip = null;
        }

        /// <summary>
        /// The mixer group of an effect: the kind's own group for its own name, otherwise the group
        /// that the effector table gives for the effect.
        /// </summary>
        private AudioMixerGroup GetMixerGroup(string effectName, string defaultGroupName)
        {
            string groupName = effectName;
            if (effectName != defaultGroupName)
            {
                Effector effector = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetEffector(effectName);
                groupName = effector.file_name;
            }
            return audioMixer.FindMatchingGroups(groupName)[0];
        }

        /// <summary>
        /// Master volume times a kind's volume, both in percent; 0 when either switch is off.
        /// </summary>
        private float ConfigVolume(bool isOn, int kindValue)
        {
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            if (!sound.isMasterVol || !isOn)
            {
                return 0f;
            }
            return sound.MasterVolValue / 100f * (kindValue / 100f);
        }

        /// <summary>
        /// Plays a source at a volume, rising from 0 over fadeTime milliseconds when that is above
        /// 0.
        /// </summary>
        private void PlaySource(AudioSource source, float volume, int fadeTime)
        {
            DOTween.Kill(source);
            if (fadeTime > 0)
            {
                source.volume = 0f;
                source.Play();
                source.DOFade(volume, Calculator.GetCalcMillisecond(fadeTime)).SetEase(Ease.Linear);
            }
            else
            {
                source.volume = volume;
                source.Play();
            }
        }
        #endregion

        #region BGM
        /// <summary>
        /// タイトル画面のBGMを準備する (intro, then loop)
        /// </summary>
        public void TitleSetUp()
        {
            audioController.TitleSoundSetUp();
        }

        /// <summary>
        /// ADVのBGMを準備する
        /// </summary>
        public void AdventureSetUp(string soundName, int fadeTime, int volumeValue, int loopStartTime, bool loopFlag)
        {
            audioController.AdventureSoundSetUp(soundName, fadeTime, volumeValue, loopStartTime, loopFlag);
        }

        /// <summary>
        /// 準備したBGMを再生する (intro, then loop)
        /// </summary>
        public void PlayLoopBGM()
        {
            audioController.PlayLoopBGM();
        }

        /// <summary>
        /// ミュージックギャラリーで曲を切り替える前の準備
        /// </summary>
        public void MusicGallerySetUp()
        {
            audioController.MusicGallerySoundSetUp();
        }

        /// <summary>
        /// ミュージックギャラリーの曲を準備する
        /// </summary>
        public void MusicGalleryChangeSound(string nextName)
        {
            audioController.MusicGalleryChangeSound(nextName);
        }

        /// <summary>
        /// BGMをフェードアウトして止める. A fadeTime above 0 replaces FadeTimeBGM; 0 keeps it.
        /// </summary>
        public void StopBGM(int fadeTime = 0)
        {
            if (fadeTime > 0)
            {
                audioController.FadeTime = fadeTime;
            }
            audioController.StopBGM(false);
        }

        /// <summary>
        /// BGMをすぐに止める
        /// </summary>
        public void ForcedStopBGM()
        {
            audioController.StopBGM(true);
        }

        public void PauseBGM()
        {
            audioController.PauseBGM();
        }

        public void UnPauseBGM()
        {
            audioController.UnPauseBGM();
        }

        /// <summary>
        /// BGMの音量をコンフィグから設定しなおす (the argument is kept as the player's volume value)
        /// </summary>
        public void ChangeVolumeBGM(float changeVolume)
        {
            audioController.ChangeVolumeBGM(changeVolume);
        }

        /// <summary>
        /// BGMの音量を変える: volumeValue percent of the config volume, over fadeTime milliseconds.
        /// </summary>
        public void ChangeFadeVolumeBGM(int fadeTime, float volumeValue)
        {
            audioController.ChangeFadeVolumeBGM(fadeTime, volumeValue);
        }

        public void ChangeMuteBGM(bool muteFlag)
        {
            audioController.ChangeMuteBGM(muteFlag);
        }

        /// <summary>
        /// コンフィグの音量を次のフェードインの目標にする
        /// </summary>
        public void SetConfigVolumeBGM()
        {
            audioController.SetConfigVolume();
        }

        /// <summary>
        /// 再生中の曲のタイトル
        /// </summary>
        public string BgmTitle()
        {
            return audioController.bgmTitleName;
        }

        public bool ChangeTitleBGMFlag
        {
            get { return audioController.changeTitleBGMFlag; }
            set { audioController.changeTitleBGMFlag = value; }
        }

        public int FadeTimeBGM
        {
            get { return audioController.FadeTime; }
            set { audioController.FadeTime = value; }
        }

        public bool LoopFlag
        {
            get { return audioController.LoopFlag; }
            set { audioController.LoopFlag = value; }
        }

        public bool PauseFlagBGM
        {
            get { return audioController.PauseFlag; }
        }

        public bool PlayFlag
        {
            get { return audioController.PlayFlag; }
        }

        public AudioClip IntroClip
        {
            get { return audioController.IntroClip; }
        }

        public AudioClip LoopClip
        {
            get { return audioController.LoopClip; }
        }

        public bool IntroIsPlayingBGM
        {
            get { return audioController.IntroIsPlaying; }
        }

        public bool LoopIsPlayingBGM
        {
            get { return audioController.LoopIsPlaying; }
        }

        /// <summary>
        /// 曲の長さ (intro and loop together) in seconds
        /// </summary>
        public float AudioLength
        {
            get { return audioController.AudioLength; }
        }

        /// <summary>
        /// 曲の再生位置 in seconds, counted over intro and loop
        /// </summary>
        public float AudioNowTime
        {
            get { return audioController.AudiNowTime; }
            set { audioController.AudiNowTime = value; }
        }
        #endregion

        #region SE
        /// <summary>
        /// SEを準備する (file name of the sound effect row)
        /// </summary>
        public void AdventureSeSetUp(int selectChannel, string seName, int volumeValue, int fadeTime, int startTime, int loopFlag)
        {
            seController.AdventureSeSetUp(selectChannel, seName, volumeValue, fadeTime, startTime, loopFlag);
        }

        public void PlaySE(int playChannel)
        {
            seController.PlaySE(playChannel);
        }

        public void PlayLoopSE(int playChannel)
        {
            seController.PlayLoopSE(playChannel);
        }

        /// <summary>
        /// SEを止める (channel 0: every channel). A fadeTime above 0 is the fade-out; 0 fades over
        /// FadeTimeSE.
        /// </summary>
        public void StopSE(int playChannel, int fadeTime)
        {
            seController.StopSE(playChannel, fadeTime > 0 ? fadeTime : seController.FadeTime);
        }

        /// <summary>
        /// SEの音量を変える: volumeValue percent of the config volume, over fadeTime milliseconds.
        /// </summary>
        public void ChangeVolumeSE(int playChannel, int volumeValue, int fadeTime)
        {
            seController.ChangeVolumeSe(playChannel, volumeValue, fadeTime);
        }

        /// <summary>
        /// 全SEチャンネルのエフェクトを変える ("SoundEffect" for none)
        /// </summary>
        public void SetMixerAllSE(string effectName)
        {
            seController.SetAllChannelMixerGroup(audioMixer, effectName);
        }

        /// <summary>
        /// SEを止めてチャンネルのリストを作りなおす
        /// </summary>
        public void RefleshSE()
        {
            seController.RefreshList();
        }

        public int FadeTimeSE
        {
            get { return seController.FadeTime; }
            set { seController.FadeTime = value; }
        }
        #endregion

        #region システムSE
        /// <summary>
        /// システムSEを準備する. System SE has one source, so a new one replaces the one before;
        /// the channel is not used. An empty or missing file leaves nothing to play.
        /// </summary>
        public void TestSysSeSetUp(string fileName, int playChannel = 0)
        {
            DOTween.Kill(sysSeSource);
            sysSeSource.Stop();
            sysSeSource.clip = LoadClip(SysSe_SoundPath, fileName);
            sysSeSource.loop = false;
            sysSeVolumeValue = 100;
            sysSeFadeTime = 0;
        }

        /// <summary>
        /// スクリプトからのシステムSEを準備する. Any repeat other than 1 loops until stopped.
        /// </summary>
        public void AdventureSysSeSetUp(int playChannel, string soundName, int repeatFlag, int volumeValue, int fadeTime, int startTime)
        {
            TestSysSeSetUp(soundName, playChannel);
            sysSeSource.loop = repeatFlag != 1;
            sysSeVolumeValue = volumeValue;
            sysSeFadeTime = fadeTime;
        }

        /// <summary>
        /// システムSEを再生する: the config's system SE volume times the set-up percentage.
        /// </summary>
        public void PlaySysSE(int playChannel = 0)
        {
            if (sysSeSource.clip == null)
            {
                return;
            }
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            float volume = ConfigVolume(sound.isSystemSe, sound.SystemSeValue) * (sysSeVolumeValue / 100f);
            PlaySource(sysSeSource, volume, sysSeFadeTime);
        }

        public void PlayLoopSysSE(int playChannel)
        {
            sysSeSource.loop = true;
            PlaySysSE(playChannel);
        }

        public void StopSysSE(int playChannel)
        {
            DOTween.Kill(sysSeSource);
            sysSeSource.Stop();
        }

        /// <summary>
        /// システムSEを止めてクリップを外す
        /// </summary>
        public void RefleshSysSe()
        {
            DOTween.Kill(sysSeSource);
            sysSeSource.Stop();
            sysSeSource.clip = null;
        }
        #endregion

        #region 環境音
        /// <summary>
        /// 環境音を準備する (file name of the ambient row). A sound still fading out is finished
        /// first, and the sound before is freed. It loops until stopped; the start time is not
        /// used, as for BGM and SE.
        /// </summary>
        public void AdventureAmbSeSetUp(string soundName, int volumeValue, int fadeTime, int startTime)
        {
            DOTween.Kill(ambSource, true);
            ReleaseClip(ambSource);

            ambSource.clip = LoadClip(AmbSe_SoundPath, soundName);
            ambSource.loop = true;
            ambSoundName = ambSource.clip != null ? soundName : string.Empty;
            ambVolumeValue = volumeValue;
            fadeTimeAmbSE = fadeTime;
        }

        /// <summary>
        /// 背景の環境音を準備する: full volume, no fade.
        /// </summary>
        public void AmbSeSetUp_ForGame(string soundName)
        {
            AdventureAmbSeSetUp(soundName, 100, 0, 0);
        }

        /// <summary>
        /// 環境音を再生する, fading in over FadeTimeAmbSE.
        /// </summary>
        public void PlayAmbSE()
        {
            if (ambSource.clip == null)
            {
                return;
            }
            PlaySource(ambSource, AmbSeVolume(), fadeTimeAmbSE);
        }

        /// <summary>
        /// 環境音を止める, fading out over FadeTimeAmbSE, then frees its clip. SoundNameAmbSE is
        /// cleared at once.
        /// </summary>
        public void StopAmbSE()
        {
            ambSoundName = string.Empty;
            DOTween.Kill(ambSource);
            if (fadeTimeAmbSE > 0 && ambSource.isPlaying)
            {
                ambSource.DOFade(0f, Calculator.GetCalcMillisecond(fadeTimeAmbSE))
                    .SetEase(Ease.Linear)
                    .OnComplete(StopAmbSource);
            }
            else
            {
                StopAmbSource();
            }
        }

        private void StopAmbSource()
        {
            DOTween.Kill(ambSource);
            ReleaseClip(ambSource);
        }

        /// <summary>
        /// 環境音の音量を変える: volumeValue percent of the config volume, at once.
        /// </summary>
        public void ChangeVolumeAmbSE(int volumeValue)
        {
            ambVolumeValue = volumeValue;
            if (ambSoundName == string.Empty)
            {
                return;
            }
            DOTween.Kill(ambSource);
            ambSource.volume = AmbSeVolume();
        }

        private float AmbSeVolume()
        {
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            return ConfigVolume(sound.isAmbient, sound.AmbientValue) * (ambVolumeValue / 100f);
        }

        /// <summary>
        /// 環境音のエフェクトを変える ("AmbientSE" for none)
        /// </summary>
        public void SetMixerGroupAmbSE(string effectName)
        {
            ambSource.outputAudioMixerGroup = GetMixerGroup(effectName, AmbSeMixerName);
        }

        /// <summary>
        /// 環境音が鳴っているか (false while it fades out after StopAmbSE)
        /// </summary>
        public bool AmbSePlayFlag
        {
            get { return ambSoundName != string.Empty && ambSource.isPlaying; }
        }

        /// <summary>
        /// 準備した環境音の名前; empty when none or after StopAmbSE.
        /// </summary>
        public string SoundNameAmbSE
        {
            get { return ambSoundName; }
        }

        public int FadeTimeAmbSE
        {
            get { return fadeTimeAmbSE; }
            set { fadeTimeAmbSE = value; }
        }
        #endregion

        #region ボイス
        private VoiceChannel CreateVoiceChannel()
        {
            VoiceChannel voice = new VoiceChannel();
            voice.source = voiceObject.AddComponent<AudioSource>();
            voice.source.outputAudioMixerGroup = voiceMixerGroup;
            return voice;
        }

        private VoiceChannel GetVoiceChannel(int playChannel)
        {
            VoiceChannel voice;
            if (!voiceChannelTable.TryGetValue(playChannel, out voice))
            {
                voice = CreateVoiceChannel();
                voiceChannelTable.Add(playChannel, voice);
            }
            return voice;
        }

        /// <summary>
        /// Puts a voice on a source; the voice it held before is freed.
        /// </summary>
        private void SetUpVoice(VoiceChannel voice, string voiceName, float volumeValue, int fadeTime)
        {
            DOTween.Kill(voice.source);
            if (voice.voiceName != voiceName)
            {
                ReleaseClip(voice.source);
            }
            voice.source.Stop();
            voice.source.clip = LoadClip(Voice_SoundPath, voiceName);
            voice.source.loop = false;
            voice.voiceName = voiceName;
            voice.volumeValue = volumeValue;
            voice.fadeTime = fadeTime;
        }

        private void PlayVoiceSource(VoiceChannel voice)
        {
            if (voice.source.clip == null)
            {
                return;
            }
            PlaySource(voice.source, VoiceVolume(voice.voiceName) * (voice.volumeValue / 100f), voice.fadeTime);
        }

        /// <summary>
        /// The character whose voice files start with the voice's name, by the character table.
        /// </summary>
        private UserConfigData.VoiceConfig.VoiceCharaData GetVoiceChara(string voiceName)
        {
            Avgchar[] charaList = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadAvgchar;
            UserConfigData.VoiceConfig.VoiceCharaData[] voiceChara = UserSaveData.UserConfig.Voice.VoiceChara;
            foreach (Avgchar chara in charaList)
            {
                if (string.IsNullOrEmpty(chara.identity_value) || !voiceName.StartsWith(chara.identity_value))
                {
                    continue;
                }
                if (chara.group_id < 1 || chara.group_id > voiceChara.Length)
                {
                    return null;
                }
                return voiceChara[chara.group_id - 1];
            }
            return null;
        }

        /// <summary>
        /// Master times voice volume times the speaker's voice volume; 0 when the speaker's voice
        /// is off.
        /// </summary>
        private float VoiceVolume(string voiceName)
        {
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            float volume = ConfigVolume(sound.isVoiceVol, sound.VoiceVolValue);
            UserConfigData.VoiceConfig.VoiceCharaData chara = GetVoiceChara(voiceName);
            if (chara != null)
            {
                volume = chara.isVoiceOn ? volume * (chara.VoiceVolumeValue / 100f) : 0f;
            }
            return volume;
        }

        /// <summary>
        /// チャンネルにボイスを準備する (file name of the voice); the start time is not used.
        /// </summary>
        public void VoiceSetUp(int playChannel, string voiceName, int volumeValue, int fadeTime, int startTime)
        {
            SetUpVoice(GetVoiceChannel(playChannel), voiceName, volumeValue, fadeTime);
        }

        /// <summary>
        /// コンフィグの試聴ボイスを準備する: one of the voice group's test voices, on channel 0.
        /// </summary>
        public void TestVoiceSetUp(int voiceGroupValue)
        {
            UiVoiceTest[] voiceList = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetVoiceTest(voiceGroupValue);
            string voiceName = string.Empty;
            if (voiceList.Length != 0)
            {
                voiceName = voiceList[Random.Range(0, voiceList.Length)].voiceFileName;
            }
            SetUpVoice(GetVoiceChannel(0), voiceName, 100, 0);
        }

        /// <summary>
        /// チャンネルのボイスを再生する
        /// </summary>
        public void PlayVoice(int playChannel)
        {
            VoiceChannel voice;
            if (voiceChannelTable.TryGetValue(playChannel, out voice))
            {
                PlayVoiceSource(voice);
            }
        }

        /// <summary>
        /// チャンネルのボイスを止める (channel 0: every channel)
        /// </summary>
        public void StopVoice(int playChannel = 0)
        {
            foreach (KeyValuePair<int, VoiceChannel> voice in voiceChannelTable)
            {
                if (playChannel != 0 && voice.Key != playChannel)
                {
                    continue;
                }
                DOTween.Kill(voice.Value.source);
                voice.Value.source.Stop();
            }
        }

        /// <summary>
        /// ボイスの音量を変える: volumeValue percent of the voice's config volume, at once.
        /// </summary>
        public void ChangeVolumeVoice(float volumeValue, int playChannel = 0)
        {
            VoiceChannel voice;
            if (!voiceChannelTable.TryGetValue(playChannel, out voice))
            {
                return;
            }
            voice.volumeValue = volumeValue;
            DOTween.Kill(voice.source);
            voice.source.volume = VoiceVolume(voice.voiceName) * (volumeValue / 100f);
        }

        /// <summary>
        /// 文章のボイスを準備する (also the backlog's replay)
        /// </summary>
        public void VoiceSetUp_NonChannel(string voiceName)
        {
            SetUpVoice(nonChannelVoice, voiceName, 100, 0);
        }

        public void PlayVoice_NonChannel()
        {
            PlayVoiceSource(nonChannelVoice);
        }

        public void StopVoice_NonChannel()
        {
            DOTween.Kill(nonChannelVoice.source);
            nonChannelVoice.source.Stop();
        }

        /// <summary>
        /// 文章のボイスが鳴っているか
        /// </summary>
        public bool PlayNonChannelVoiceFlag
        {
            get { return nonChannelVoice.source.isPlaying; }
        }

        /// <summary>
        /// ボイスがコンフィグで消されているか: master or voice switched off, or the speaker's voice
        /// off.
        /// </summary>
        public bool ScriptVoiceMuteCheck(string voiceName)
        {
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            if (!sound.isMasterVol || !sound.isVoiceVol)
            {
                return true;
            }
            UserConfigData.VoiceConfig.VoiceCharaData chara = GetVoiceChara(voiceName);
            return chara != null && !chara.isVoiceOn;
        }

        /// <summary>
        /// 文章のボイスのエフェクトを変える ("Voice" for none)
        /// </summary>
        public void SetMixerVoice(string effectName)
        {
            nonChannelVoice.source.outputAudioMixerGroup = GetMixerGroup(effectName, VoiceMixerGroupName);
            VoiceMixerName = effectName;
        }

        /// <summary>
        /// すべてのボイスのエフェクトを変える ("Voice" for none); channels made later take it too.
        /// </summary>
        public void SetMixerAllVoice(string effectName)
        {
            voiceMixerGroup = GetMixerGroup(effectName, VoiceMixerGroupName);
            nonChannelVoice.source.outputAudioMixerGroup = voiceMixerGroup;
            foreach (VoiceChannel voice in voiceChannelTable.Values)
            {
                voice.source.outputAudioMixerGroup = voiceMixerGroup;
            }
            VoiceMixerName = effectName;
        }

        /// <summary>
        /// 最後に設定したボイスのエフェクト名; empty until one is set.
        /// </summary>
        public string VoiceMixerName { get; private set; } = string.Empty;
        #endregion
    }
}
