/*
 * Drives sound-effect playback over a pool of twenty AudioSource channels on the same game object,
 * plus one separate source that also receives each loaded clip. A caller routes output with Init,
 * builds the pool with SetSoundEffectController, loads a clip with one of the setup methods, then
 * starts it with PlaySE or PlayLoopSE. The setup methods leave the chosen index in playChannel,
 * which the play methods use when passed 0. Volume is the product of the user config, a per-effect
 * database percentage and, in the adventure path, a per-channel override. Clips are renamed to
 * their file key, and later calls use that name to look up volume data and to release the clip
 * from the resource manager once playback stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using DG.Tweening;
using CaltaDex;
using CaltaDex.System;

namespace CaltaDex.UI
{
    /// <summary>
    /// Per-channel state lives in parallel lists that share one index per channel, while inherited
    /// members such as muteFlag, volumeValue, fadeTime and fadeOutTween are single values shared by
    /// all channels.
    /// </summary>
    public class SoundEffectController : BaseSoundPlayer
    {
        /// <summary>
        /// Holds SE_MaxChannel sources after SetSoundEffectController has run; the list index is
        /// the channel number, and index 0 is a real channel that the test and game setups load
        /// into directly.
        /// </summary>
        List<AudioSource> SeChannelList;
        /// <summary>
        /// Separate source created by Init; the setups assign the current clip here too,
        /// ConfigMuteCheck mutes it, and SEVolume reads its volume.
        /// </summary>
        AudioSource soundSource = default;
        /// <summary>
        /// Group found by Init and copied onto each pool channel when SetSoundEffectController
        /// builds the pool, so Init must run first or the channels get no group.
        /// </summary>
        AudioMixerGroup mixerGroup = default;
        /// <summary>
        /// Keeps volumeValue while ChangeMuteSe has sound muted, and is copied back into
        /// volumeValue on unmute.
        /// </summary>
        public float beforeVolume { get; private set; }
        enum SeType
        {
            Normal = 0,		//通常
			System = 1,		//システム用
			Ambient = 2		//環境音用
        }
        const string SoundEffect_SoundPath = "/sound/se/";
        /// <summary>
        /// Sizes the pool and every parallel list; VacantChannel scans indices 1 to 19 of it.
        /// </summary>
        const int SE_MaxChannel = 20;  //同時再生チャンネル数
        /// <summary>
        /// Index of the channel chosen by the latest setup; PlaySE and PlayLoopSE use it when given
        /// channel 0.
        /// </summary>
        int playChannel = 0;  //再生を行うチャンネル数
        List<Coroutine> removeCoroutine = default;  //終了後Clipを破棄するコルーチン
        List<Coroutine> loopCoroutine = default;    //ループ用のコルーチン
        /// <summary>
        /// Per-channel play count for LoopSE: 0 means repeat until stopped, and a value n above 1
        /// ends after n plays.
        /// </summary>
        List<int> loopMax = default;    //何回ループさせるか
        /// <summary>
        /// Each entry receives the shared fadeOutTween when StopSE handles that channel.
        /// </summary>
        List<Tween> tweenList = default;    //チャンネルごとのフェードアウトTween

        /// <summary>
        /// SE用のAudioSourceをセットし各種設定を行う
        /// </summary>
        public void Init(AudioMixer audioMixer, string mixerName)
        {
            AudioMixerGroup[] findGroups;
            // The first matching group is used, so at least one group must match mixerName; on an
            // empty array the [0] index throws.
            findGroups = audioMixer.FindMatchingGroups(mixerName);
            soundSource = gameObject.AddComponent<AudioSource>();  //AudioSourceを追加
            soundSource.outputAudioMixerGroup = findGroups[0];  //MixerGroupをアタッチする
            mixerGroup = findGroups[0];
        }

        /// <summary>
        /// Seチャンネルを追加し使いやすい状態にする
        /// </summary>
        public void SetSoundEffectController()
        {
            // The guard makes repeat calls harmless: a second call adds no further AudioSources
            // and keeps the existing lists.
            if (SeChannelList == null)
            {
                SeChannelList = new List<AudioSource>();
                removeCoroutine = new List<Coroutine>();
                loopCoroutine = new List<Coroutine>();
                loopMax = new List<int>();
                tweenList = new List<Tween>();

                // Fills every parallel list in step, so each holds exactly SE_MaxChannel entries
                // addressed by the same index.
                for (int i = 0; i < SE_MaxChannel; i++)
                {
                    AudioSource channel = gameObject.AddComponent<AudioSource>();
                    channel.outputAudioMixerGroup = mixerGroup;
                    SeChannelList.Add(channel);
                    removeCoroutine.Add(null);
                    loopCoroutine.Add(null);
                    loopMax.Add(0);
                    tweenList.Add(null);
                }
            }
        }

        /// <summary>
        /// 指定したチャンネルにSEをセットする
        /// </summary>
        /// <param name="selectChannel">Play channel.</param>
        public void SetUp(int selectChannel, string regFile)
        {
            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;
            // When the file cannot be loaded, nothing is assigned and only the separate source is
            // stopped; the channel keeps its previous clip.
            if (!(CheckSEData(regFile)))
            {
                Stop(soundSource);//処理を行わないためStopを呼ぶ
                return;
            }
            AudioClip audioClip = soundResourceManager.GetAudioClip(regFile);

            // The mute check must run before ConfigVolume, because ConfigVolume returns 0 whenever
            // muteFlag is set.
            muteFlag = ConfigMuteCheck();
            float setVolume = ConfigVolume();

            // ポーズ後、スキップすると、playChannel = 0になることへの対策
            if (selectChannel == 0)
            {
                // VacantChannel returns 0 when channels 1 to 19 are all playing, so the clip then
                // goes onto channel 0.
                playChannel = VacantChannel();
            }
            else
            {
                playChannel = selectChannel;
            }

            soundSource.clip = audioClip;

            // The clip goes on the channel's own AudioSource, so each channel keeps its sound.
            SeChannelList[playChannel].clip = audioClip;
            // Renaming the clip to its file key lets later calls find its database volume, spot
            // the same effect on other channels and release it from the resource manager by name.
            SeChannelList[playChannel].clip.name = regFile;
            // Only the config volume is applied here; unlike the other setups, no per-effect
            // database percentage is multiplied in.
            SeChannelList[playChannel].volume = setVolume;

            SeChannelList[playChannel].time = 0f;

            SetSoundSourceParam(regFile, 0, setVolume, 0, false);  //AudioClipをAudioSourceにセット
        }

        /// <summary>
        /// Seのテスト音を再生する
        /// </summary>
        public void TestSeSetUp(string regFile)
        {
            // Always loads onto channel 0 and sets playChannel to 0, so a following PlaySE(0)
            // plays this clip.
            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;
            if (!(CheckSEData(regFile)))
            {
                Stop(soundSource);//処理を行わないためStopを呼ぶ
                return;
            }
            AudioClip audioClip = soundResourceManager.GetAudioClip(regFile);  //音声データの取得

            DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            SoundEffect soundEffect = dataBaseHolder.GetSoundEffectDB(regFile);  //Common.xlsxから指定のseデータ（ボリューム）を取得

            // A database entry for regFile is required; volume_value is a percentage, so 80
            // becomes 0.8, and with master 100 and SE config 50 the final volume is 1 × 0.5 × 0.8
            // = 0.4.
            float seVolume =  (float)soundEffect.volume_value / 100;

            muteFlag = ConfigMuteCheck();

            float setVolume = ConfigVolume() * seVolume;

            soundSource.clip = audioClip;  //soundSourceクリップにseAudioをセット
            SeChannelList[0].clip = audioClip;
            SeChannelList[0].volume = setVolume;
            SeChannelList[0].time = 0;

            SeChannelList[0].clip.name = regFile;  //どの音声をロードしたか
            playChannel = 0;

            SetSoundSourceParam(regFile, 0, setVolume, 0, false);
        }

        /// <summary>
        /// SEを鳴らす前のセットアップ
        /// </summary>
        public void AdventureSeSetUp(int selectChannel, string seName, int _volumeValue, int _fadeTime, int startTime, int _loopFlag)
        {
            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;

            //フェードアウト中だった場合の対策
            if (fadeOutTween != null)
            {
                // A fade-out still in progress is jumped to its end before any new clip is loaded,
                // and the shared field is cleared afterwards.
                fadeOutTween.Complete();
                fadeOutTween = null;
            }

            if (!(CheckSEData(seName)))
            {
                Stop(soundSource);//処理を行わないためStopを呼ぶ
                return;
            }

            AudioClip audioClip = soundResourceManager.GetAudioClip(seName);  //音声データの取得

            muteFlag = ConfigMuteCheck();

            DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            SoundEffect soundEffect = dataBaseHolder.GetSoundEffectDB(seName);  //Common.xlsxから指定のseデータ（ボリューム）を取得
            // A database entry for seName is required; volume_value is read as a percentage, so 80
            // becomes 0.8.
            float seVolume =  (float)soundEffect.volume_value / 100;

            float setVolume = 0f;

            // A per-channel override in this list takes precedence over _volumeValue; the lookup
            // uses selectChannel as passed, before 0 is mapped to a vacant channel.
            List<SeVolumeValue> s = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetSeVolumeValue.SeVolumeValueList;  //チャンネル音量リストの参照
            if (s.Count != 0)
            {
                //リストの中に数値があれば
                SeVolumeValue svv = s.Find(x => x.PlayChannel == selectChannel);
                if (svv != null)
                {
                    //リストの中にチャンネルがあれば
                    float s_ = (float)svv.VolumeValue / 100;
                    // Example: config volume 0.5, override 60 and database 80 give 0.5 × 0.6 × 0.8
                    // = 0.24.
                    setVolume =  ConfigVolume() * s_ * seVolume;
                    // Resetting the entry to 100 makes the percentage apply once; later setups on
                    // this channel still take this branch, now with a factor of 1, and ignore
                    // _volumeValue.
                    svv.VolumeValue = 100;
                }
                else
                {
                    //リストの中に指定したチャンネルがなければ
					setVolume =  ConfigVolume() * ((float)_volumeValue / 100) * seVolume;
                }
            }
            else
            {
                //リストの中に数値がなければ
                float volumeValue = (float)_volumeValue / 100;
				// Example: config 0.5, _volumeValue 100 and database 80 give 0.5 × 1 × 0.8 = 0.4.
				setVolume =  ConfigVolume() * volumeValue * seVolume;
            }

			if (selectChannel == 0)
			{
                // ポーズ後、スキップすると、playChannel = 0になることへの対策
				playChannel = VacantChannel();
			}
			else
			{
				playChannel = selectChannel;
			}

            // If the target channel already holds a clip, its playback and any LoopSE coroutine
            // are stopped, so the old loop cannot restart the channel after the new clip is
            // assigned.
            if (SeChannelList[playChannel] != null && SeChannelList[playChannel].clip != null)
            {
                if (SeChannelList[playChannel].isPlaying)  //同じチャンネルで再生中かチェック
                {
                    SeChannelList[playChannel].Stop();  //同じチャンネルで再生中だったら
                }

                if (loopCoroutine[playChannel] != null)
                {
                    StopCoroutine(loopCoroutine[playChannel]);
                    loopCoroutine[playChannel] = null;
                }

                // まだ再生中の音がある、かつフェードアウト中だったら
                if (fadeOutTween != null)
                {
                    soundResourceManager = GameManager.Instance.SoundResourceManager;
                    if (SeChannelList[playChannel].clip != null)
                    {
                        soundResourceManager.DestroyAudioClip(SeChannelList[playChannel].clip.name);  //soundResourceからAudioClipを削除
                    }
                    Destroy(SeChannelList[playChannel].clip);  //SoundEffectControllerのAudioSourceのClipを消去

                }
            }

            foreach (AudioSource channel in SeChannelList)  //初期化されたSeChannelListからのチャンネルリスト
            {
                // Channels without a clip are skipped before the name is read; Unity reports
                // destroyed clips as null, so released clips are skipped too.
                if (channel.clip == null)
                {
                    continue;
                }
                // Any other channel already holding a clip named seName is stopped along with its
                // loop coroutine, so the same effect is not left sounding on a second channel.
                if (channel.clip.name == seName)  //チャンネルが存在し今からSe再生させるオブジェクトが見つかったら
                {
                    // IndexOf recovers the channel number because the loop walks the sources
                    // rather than the indices; each source was added once, so the index is unique.
                    int n = SeChannelList.IndexOf(channel);  //チャンネルの要素位置を返す
                    channel.Stop();  //そのチャンネルのSeの再生を停止させる

                    if (loopCoroutine[n] != null)
                    {
                        StopCoroutine(loopCoroutine[n]);
                        loopCoroutine[n] = null;
                    }
                }
            }

            //Se再生リストの付け替え
            SeChannelList[playChannel].clip = audioClip;  //コピーを入れる処理
            SeChannelList[playChannel].clip.name = seName;
            SeChannelList[playChannel].volume = 0;  //フェードイン設定のため、0にしておく必要がある
            SeChannelList[playChannel].time = 0;  //再生位置を頭に戻す

            bool rainFlag = false;
            // _loopFlag 0, the default, makes the AudioSource loop by itself; any other value
            // plays once per Play call and leaves repetition to LoopSE.
            if (_loopFlag == 0)
            {
                SeChannelList[playChannel].loop = true;  //ループ再生設定（0がトークの数値を指定してないときのデフォ値）
            }
            else
            {
                SeChannelList[playChannel].loop = false;  //ループ再生設定
            }
            loopMax[playChannel] = 0;  //ループフラグによる最大ループ回数を設定するならそのループ回数を入れる数値の初期化
            // Counts of 0 and 1 both leave loopMax at 0, which LoopSE treats as unlimited; a count
            // of 3 makes LoopSE play the clip three times in total before releasing it.
            if (_loopFlag > 1)
            {
                loopMax[playChannel] = _loopFlag;  //最大ループ回数
            }
            SetSoundSourceParam(seName, _fadeTime, setVolume, 0, rainFlag);  //AudioClipをAudioSourceにセット
        }

        /// <summary>
        /// ゲーム上でのSE鳴らす用
        /// </summary>
        public void SeSetUp_ForGame(string regFile, int channel = 0)
        {
            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;

            if (!(CheckSEData(regFile)))
            {
                Stop(soundSource);//処理を行わないためStopを呼ぶ
                return;
            }
            AudioClip audioClip = soundResourceManager.GetAudioClip(regFile);  //音声データの取得

            DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            SoundEffect soundEffect = dataBaseHolder.GetSoundEffectDB(regFile);  //Common.xlsxから指定のseデータ（ボリューム）を取得
            float seVolume = 0.0f;
            // Unlike the test and adventure setups, a missing database entry is tolerated here and
            // falls back to full per-effect volume.
            if ( soundEffect == null )
            {
                seVolume = 1.0f;
            }
            else
            {
                seVolume =  (float)soundEffect.volume_value / 100;
            }

            muteFlag = ConfigMuteCheck();

            float setVolume = ConfigVolume() * seVolume;

            // Channel 0 is used directly rather than through VacantChannel, so repeated calls with
            // the default argument replace each other on channel 0.
            if (channel != 0)
            {
                // ポーズ後、スキップすると、playChannel = 0になることへの対策
                playChannel = channel;
            }
            else
            {
                playChannel = 0;
            }

            soundSource.clip = audioClip;  //soundSourceクリップにseAudioをセット
            SeChannelList[playChannel].clip = audioClip;
            SeChannelList[playChannel].volume = setVolume;
            SeChannelList[playChannel].time = 0;

            SeChannelList[playChannel].clip.name = regFile;  //どの音声をロードしたか

            SetSoundSourceParam(regFile, 0, setVolume, 0, false);
        }

        /// <summary>
        /// リスト初期化の処理
        /// </summary>
        public void RefreshList()
        {
            // リスト初期化の処理
		    StopRefreshSE();

            // SetSoundEffectController must have run first. StopRefreshSE comes before the clears
            // so that running loop coroutines are stopped while their handles are still in the
            // list, and the lists are then refilled to SE_MaxChannel empty entries while the
            // AudioSources are kept.
            removeCoroutine.Clear();
            loopCoroutine.Clear();
            loopMax.Clear();
            tweenList.Clear();

            for (int i = 0; i < SE_MaxChannel; i++)
            {
			    removeCoroutine.Add(null);
			    loopCoroutine.Add(null);
			    loopMax.Add(0);
			    tweenList.Add(null);
            }
        }

        /// <summary>
        /// Seの音量を一律に変更
        /// </summary>
        public void ChangeVolumeSe(float changeVolume, int channel = 0)
        {
           
            // Channel 0 means every channel, including index 0; any other value changes that one
            // channel only.
            if (channel == 0)
            {
                for (int i = 0; i < SeChannelList.Count; i++)  //Seチャンネル0番初期化数ループ
                {
                    if (SeChannelList[i] != null)
                    {
                        DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                        float seVolume = 1f;

                        // The database lookup uses the clip's file-key name; channels without a
                        // clip, or without an entry, use a factor of 1.
                        if (SeChannelList[i].clip != null && SeChannelList[i].clip.name != string.Empty)
                        {
                            SoundEffect soundEffect = dataBaseHolder.GetSoundEffectDB(SeChannelList[i].clip.name);  //Common.xlsxから指定のseデータ（ボリューム）を取得
                            if (soundEffect != null)
                            {
                                seVolume =  (float)soundEffect.volume_value / 100;
                            }
                        }

                        // Example: changeVolume 50, config volume 0.8 and database 50 give 0.8 ×
                        // 0.5 × 0.5 = 0.2.
                        float cahngeVol = changeVolume / 100;
                        SeChannelList[i].volume = ConfigVolume() * cahngeVol * seVolume;  //AudioSourceから変更

                        // volumeValue stores the raw percentage here, whereas the fading overload
                        // stores the final product.
                        this.volumeValue = changeVolume;

                    }
                }
            }
            else
            {
                    DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                    // This branch reads the clip name without a null check, so the channel must
                    // hold a live clip.
                    SoundEffect soundEffect = dataBaseHolder.GetSoundEffectDB(SeChannelList[channel].clip.name);  //Common.xlsxから指定のseデータ（ボリューム）を取得

                    float seVolume = 1f;
                    if (soundEffect != null)
                    {
                        seVolume =  (float)soundEffect.volume_value / 100;
                    }
                    float cahngeVol = changeVolume / 100;
                    SeChannelList[channel].volume = ConfigVolume() * cahngeVol * seVolume;  //AudioSourceから変更
                    this.volumeValue = changeVolume;

            }
            
        }

        /// <summary>
        /// Seの音量を フェードアウトさせつつ、特定Channelを変更
        /// </summary>
        public void ChangeVolumeSe(int channel, float changeVolume, int _fadeTime)
        {
            List<SeVolumeValue> bufChannel = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetSeVolumeValue.SeVolumeValueList;  //チャンネル音量リストの参照

            // This shared inherited field is written before any FadeIn call in this method.
            fadeTime = _fadeTime;

            if (channel == 0)
            {
                for (int i = 0; i < SeChannelList.Count; i++)  //Seチャンネル0番初期化数ループ
                {
                    if (SeChannelList[i] != null)
                    {
                        DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                        float seVolume = 1f;

                        if (SeChannelList[i].clip != null && SeChannelList[i].clip.name != string.Empty)
                        {
                            SoundEffect soundEffect = dataBaseHolder.GetSoundEffectDB(SeChannelList[i].clip.name);  //Common.xlsxから指定のseデータ（ボリューム）を取得
                            if (soundEffect != null)
                            {
                                seVolume =  (float)soundEffect.volume_value / 100;
                            }
                        }

                        float cahngeVol = changeVolume / 100;
                        // volumeValue is recomputed for each channel just before that channel's
                        // FadeIn call; after the loop it holds the value of the last non-null
                        // channel.
                        volumeValue = ConfigVolume() * cahngeVol * seVolume;  //AudioSourceから変更

                        // The override lookup uses the requested channel, 0 here, not the loop
                        // index i, so every iteration finds the same entry.
                        SeVolumeValue svv = bufChannel.Find(x => x.PlayChannel == channel);

                        // Only channels already playing are faded; idle channels are left as they
                        // are apart from the shared volumeValue.
                        if (SeChannelList[i].isPlaying)
                        {
                            if (svv != null)
                            {
                                // Setting the override to 100 keeps a pending percentage from
                                // being applied again by AdventureSeSetUp on this channel.
                                svv.VolumeValue = 100;
                            }
                            FadeIn(SeChannelList[i]);
                        }
                    }
                }
            }
            else
            {
                    DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                    float seVolume = 1f;

                    if (SeChannelList[channel].clip != null && SeChannelList[channel].clip.name != string.Empty)
                    {
                        SoundEffect soundEffect = dataBaseHolder.GetSoundEffectDB(SeChannelList[channel].clip.name);  //Common.xlsxから指定のseデータ（ボリューム）を取得
                        if (soundEffect != null)
                        {
                            seVolume =  (float)soundEffect.volume_value / 100;
                        }
                    }

                    float cahngeVol = changeVolume / 100;
                    volumeValue = ConfigVolume() * cahngeVol * seVolume;  //AudioSourceから変更

                    SeVolumeValue svv = bufChannel.Find(x => x.PlayChannel == channel);

                    if (SeChannelList[channel].isPlaying)
                    {
                        if (svv != null)
                        {
                            svv.VolumeValue = 100;
                        }
                        FadeIn(SeChannelList[channel]);
                    }
            }
        }

        /// <summary>
        /// マスター音量を一律に変更
        /// </summary>
        public void ChangeMuteSe(bool _muteFlag)
        {
           
            // Mutes or unmutes every pool channel directly; the separate source from Init is not
            // touched here.
            for (int i = 0; i < SeChannelList.Count; i++)  //Seチャンネル0番初期化数ループ
            {
                SeChannelList[i].mute = _muteFlag;
            }
            muteFlag = _muteFlag;

            if (_muteFlag)
            {
                // volumeValue is saved on mute and restored on unmute; muting twice saves whatever
                // volumeValue holds at the second call.
                beforeVolume = volumeValue;
            }
            else
            {
                volumeValue = beforeVolume;
            }
        }
    


        /// <summary>
        /// Seチャンネルを元にSe再生
        /// </summary>
        public void PlaySE(int channel)
        {
            // Channel 0 means the channel picked by the latest setup (playChannel), not index 0.
            if (channel == 0)
            {
                SeChannelList[playChannel].Play();  //再生
                FadeIn(SeChannelList[playChannel]);  //フェードイン
                
                // Any LoopSE coroutine left on the channel is stopped, so it cannot replay the
                // clip once this single play ends.
                if (loopCoroutine != null)
                {
                    if (loopCoroutine[playChannel] != null)  //Loop中だったら
                    {
                        StopCoroutine(loopCoroutine[playChannel]);  //ループ再生を終了
                        loopCoroutine[playChannel] = null;
                    }
                }
                // The clip is released after playback ends; for an AudioSource set to loop, that
                // happens only once the channel is stopped.
                StartCoroutine(RemoveClip(playChannel));  //再生終了後Clip破棄コルーチンスタート
            }
            else
            {
                SeChannelList[channel].Play();  //再生
                FadeIn(SeChannelList[channel]);  //フェードイン

                if (loopCoroutine != null)
                {
                    if (loopCoroutine[channel] != null)  //Loop中だったら
                    {
                        StopCoroutine(loopCoroutine[channel]);  //ループ再生を終了
                        loopCoroutine[channel] = null;
                    }
                }
                StartCoroutine(RemoveClip(channel));  //再生終了後Clip破棄コルーチンスタート
            }
        }

        /// <summary>
        /// 再生終了後Clipを破棄するコルーチン
        /// </summary>
        IEnumerator RemoveClip(int channel)//再生停止後に破棄するコルーチン
        {
            // WaitUntil polls once per frame; a looping source keeps isPlaying true, so this
            // resumes only after an explicit Stop.
            yield return new WaitUntil(() => !SeChannelList[channel].isPlaying);  //再生が止まったら 

            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;
            // The clip released is whatever the channel holds when the stop is seen, which may be
            // a clip loaded after this coroutine began.
            if (SeChannelList[channel].clip != null)
            {
                // The resource manager entry is released by the clip's file-key name before the
                // clip object itself is destroyed.
                soundResourceManager.DestroyAudioClip(SeChannelList[channel].clip.name);  //soundResourceからAudioClipを削除
                Destroy(SeChannelList[channel].clip);  //SoundEffectControllerのAudioSourceのClipを消去
            }

            yield return null;
        }

        /// <summary>
        /// ループリピート
        /// </summary>
        public void PlayLoopSE(int channel)
        {
            if (channel == 0)
            {
                SeChannelList[playChannel].Play();  //再生
                FadeIn(SeChannelList[playChannel]);  //フェードイン
                // The handle is stored so that PlaySE, StopSE, StopRefreshSE and a later
                // AdventureSeSetUp can cancel the loop.
                loopCoroutine[playChannel] = StartCoroutine(LoopSE(playChannel));  //ループ用コルーチンスタート
            }
            else
            {
                SeChannelList[channel].Play();  //再生
                FadeIn(SeChannelList[channel]);  //フェードイン

                loopCoroutine[channel] = StartCoroutine(LoopSE(channel));  //ループ用コルーチンスタート
            }

        }

        /// <summary>
        /// ループを制御するコルーチン
        /// </summary>
        public IEnumerator LoopSE(int channel)
        {
            // Counts plays already made; PlayLoopSE starts the first play before this coroutine
            // begins.
            int loopNum = 1;  //ループ回数のカウント

            //再生終了したかチェックし、ループ設定がしてあればもう一度再生
            while (true)
            {
                yield return new WaitUntil(() => !SeChannelList[channel].isPlaying);

                //ループ回数を設定していたら
                if (loopMax[channel] != 0)
                {
                    // Trace with loopMax 3: the first end gives 1 ≠ 3 and replays as play 2, the
                    // second gives 2 ≠ 3 and replays as play 3, and the third gives 3 = 3 and
                    // exits.
                    if (loopMax[channel] == loopNum)
                    {
                        break;
                    }

                    loopNum++;
                }

                // When started for channel 0, replays go to whatever playChannel is at that
                // moment, while the wait still watches index 0.
                if (channel == 0)
                {
                    SeChannelList[playChannel].Play();
                }
                else
                {
                    SeChannelList[channel].Play();  
                }
            }

            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;
            // Once the count is reached, the clip is released and the handle cleared; an unlimited
            // loop ends only through StopCoroutine, which skips this cleanup.
            if (SeChannelList[channel] != null && SeChannelList[channel].clip != null)
            {
                soundResourceManager.DestroyAudioClip(SeChannelList[channel].clip.name);  //soundResourceからAudioClipを削除
                Destroy(SeChannelList[channel].clip);  //SoundEffectControllerのAudioSourceのClipを消去
            }
            
            loopCoroutine[channel] = null;
            yield return null;
        }

        /// <summary>
        /// Se停止
        /// </summary>
        public void StopSE(int channel, int fadeOutTime)
        {
            //チャンネル指定が0なら全チャンネルを操作
            if (channel == 0)
            {
                // Channel 0 stops every playing channel; idle channels keep their clips.
                if (SeChannelList != null)
                {
                    for (int i = 0; i < SeChannelList.Count; i++)
                    {
                        if (SeChannelList[i] != null)
                        {
                            if (SeChannelList[i].isPlaying)  //再生中ならば
                            {
                                // The loop variable is copied because the fade-out callback runs
                                // later, and a lambda capturing i would see its final value.
                                int index = i;
                                fadeTime = fadeOutTime;
                                // The loop coroutine is stopped first so it cannot restart the
                                // channel when playback ends.
                                if (loopCoroutine != null && loopCoroutine[i] != null)
                                {
                                    StopCoroutine(loopCoroutine[i]);  //ループ再生を終了
                                }

                                // A positive fadeOutTime fades first and then stops and releases
                                // the clip in the completion callback; 0 or less does this at
                                // once.
                                if (fadeOutTime > 0)
                                {
                                    FadeOut(SeChannelList[i], () => {
                                        SeChannelList[index].Stop();
                                        SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;
                                        if (SeChannelList[index].clip != null)
                                        {
                                            soundResourceManager.DestroyAudioClip(SeChannelList[index].clip.name);
                                            Destroy(SeChannelList[index].clip);
                                        }
                                    });
                                }
                                else
                                {
                                    SeChannelList[i].Stop();
                                    SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;
                                    if (SeChannelList[i].clip != null)
                                    {
                                        soundResourceManager.DestroyAudioClip(SeChannelList[i].clip.name);
                                        Destroy(SeChannelList[i].clip);
                                    }
                                }

                                // Records the shared fadeOutTween field against this channel after
                                // the stop is issued.
                                tweenList[i] = fadeOutTween;
                            }
                        }
                    }
                }
            }
            else
            {
                // The channel index must lie in 0 to 19; the callback can capture the parameter
                // directly because it does not change.
                if (SeChannelList[channel] != null)
                {
                    if (SeChannelList[channel].isPlaying)  //再生中ならば
                    {
                        fadeTime = fadeOutTime;
                        if (loopCoroutine[channel] != null)
                        {
                            StopCoroutine(loopCoroutine[channel]);  //ループ再生を終了
                        }

                        if (fadeOutTime > 0)
                        {
                            FadeOut(SeChannelList[channel], () => {
                                SeChannelList[channel].Stop();
                                SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;
                                if (SeChannelList[channel].clip != null)
                                {
                                    soundResourceManager.DestroyAudioClip(SeChannelList[channel].clip.name);
                                    Destroy(SeChannelList[channel].clip);
                                }
                            });
                        }
                        else
                        {
                            SeChannelList[channel].Stop();
                            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;
                            if (SeChannelList[channel].clip != null)
                            {
                                soundResourceManager.DestroyAudioClip(SeChannelList[channel].clip.name);
                                Destroy(SeChannelList[channel].clip);
                            }
                        }

                        tweenList[channel] = fadeOutTween;  //音量変更のためにとっておく
                    }
                }
            }
        }

        /// <summary>
        /// リスト更新のための全Se停止
        /// </summary>
        public void StopRefreshSE()
        {
            // Stops only channels that hold a clip and are playing, cancelling their loop
            // coroutines first so none can restart a source.
            if (SeChannelList != null)
            {
                for (int i = 0; i < SeChannelList.Count; i++)
                {
                    if (SeChannelList[i] != null )
                    {
                        if (SeChannelList[i].clip == null) continue;
                        if (SeChannelList[i].isPlaying)  //再生中ならば
                        {
                            if (loopCoroutine != null && loopCoroutine[i] != null)
                            {
                                StopCoroutine(loopCoroutine[i]);  //ループ再生を終了
                                loopCoroutine[i] = null;
                            }

                            if (removeCoroutine != null && removeCoroutine[i] != null)
                            {
                                StopCoroutine(removeCoroutine[i]);
                            }

                            SeChannelList[i].Stop();  //停止
                            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;

                            if (SeChannelList[i].clip != null)
                            {
                                soundResourceManager.DestroyAudioClip(SeChannelList[i].clip.name);
                            }
                            Destroy(SeChannelList[i].clip);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 使われていないチャンネル番号を返す
        /// </summary>
        int VacantChannel()
        {
            // Channel numbers are 1-based. When index i is idle, i is returned, and 0 means
            // every channel is playing.
            int vacantChannel = 1;

            // Index 0 is never checked, and a channel holding a loaded but unplayed clip counts as
            // vacant. Example: with 1 and 2 playing and 3 idle, 3 is returned.
            for (int i = 1; i < SE_MaxChannel; i++)
            {
                if (SeChannelList[i].isPlaying == false)
                {
                    return vacantChannel;
                }
                vacantChannel++;
            }
            return 0;
        }

        /// <summary>
        /// コンフィグのミュート設定を確認する
        /// </summary>
        public bool ConfigMuteCheck()
        {
            // If either the SE switch or the master switch is off, the separate source is muted
            // and the method reports muted; the pool channels are not changed here.
            if (!UserSaveData.UserConfig.Sound.isSoundEffect)
            {
                soundSource.mute = true;
                return true;
            }
            if (!UserSaveData.UserConfig.Sound.isMasterVol)
            {
                soundSource.mute = true;
                return true;
            }
            soundSource.mute = false;
            return false;
        }

        /// <summary>
        /// コンフィグのマスター音量とSe音量から再生音量を求める
        /// </summary>
        float ConfigVolume()
        {
            int masterVolume = UserSaveData.UserConfig.Sound.MasterVolValue;
            int seVolume = UserSaveData.UserConfig.Sound.SoundEffectValue;
            // Both settings are percentages, and the 100f divisors keep the math in floats: master
            // 80 and SE 50 give 0.8 × 0.5 = 0.4.
            float volume = masterVolume / 100f * (seVolume / 100f);
            if (muteFlag)
            {
                volume = 0f;
            }
            return volume;
        }

        /// <summary>
        /// Seデータが見つからなかったら止める
        /// </summary>
        /// <param name="fileName">File name.</param>
        private bool CheckSEData(string fileName)
        {
            // Loads from the SE folder through the inherited SetAudioData; on failure NonDataFlag
            // is set, a debug message is shown, and each setup returns without touching the
            // channels.
            if (!SetAudioData(SoundEffect_SoundPath, fileName, string.Empty))//今回は前のフォルダ指定は無いのでstring.Emptyとしてる
            {
                NonDataFlag = true;
                //データが無かったときの処理
                string s = "SE：" + fileName + "がありませんでした";
                SingletonMonoBehaviour<DebugTelop>.Instance.SetDebugTelop(s);
                return false;
            }
            NonDataFlag = false;
            return true;
        }
        /// <summary>
        /// Reports the result of the latest CheckSEData call made by any setup.
        /// </summary>
        public bool NonSEDataFlag 
        {
            get { return NonDataFlag; }
        }

        /// <summary>
        /// EffectスクリプトからのEffect情報で特定チャンネルのエフェクトを変更
        /// </summary>
        public void SetMixerGroup(AudioMixer audioMixer, string effectName)
        {
            Effector effecter = null;
            AudioMixerGroup[] findGroups = null;

            // Only the literal name SoundEffect is used as a group path directly; other names are
            // resolved through the effector table, whose file_name becomes the group path.
            if (effectName != "SoundEffect")
            {
                // BGMの時は、Effectorの情報を使用しているので、ここを通らない。
                effecter = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetEffector(effectName);

                findGroups = audioMixer.FindMatchingGroups(effecter.file_name);
            }
            else
            {
                // BGM：dString_bgmのエフェクト名
                // SE：SoundEffect
                findGroups = audioMixer.FindMatchingGroups(effectName);
            }

            // Only the separate source is rerouted, and the pool channels keep their groups; at
            // least one group must match or the [0] index throws.
            soundSource.outputAudioMixerGroup = findGroups[0];//MixerGroupにAudioSourceをセットする
        }

        /// <summary>
        /// Same lookup as the overload above, applied to the given source instead.
        /// </summary>
        public void SetMixerGroup(AudioSource audioSource, AudioMixer audioMixer, string effectName)
        {
            Effector effecter = null;
            AudioMixerGroup[] findGroups = null;

            if (effectName != "SoundEffect")
            {
                // BGMの時は、Effectorの情報を使用しているので、ここを通らない。
                effecter = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetEffector(effectName);

                findGroups = audioMixer.FindMatchingGroups(effecter.file_name);
            }
            else
            {
                findGroups = audioMixer.FindMatchingGroups(effectName);
            }

            audioSource.outputAudioMixerGroup = findGroups[0];//MixerGroupにAudioSourceをセットする
        }

        /// <summary>
        /// EffectスクリプトからのEffect情報で、Audio全チャンネルのエフェクトを変更
        /// </summary>
        public void SetAllChannelMixerGroup(AudioMixer audioMixer, string effectName)
        {
            Effector effecter = null;
            AudioMixerGroup[] findGroups = null;

            if (effectName != "SoundEffect")
            {
                // BGMの時は、Effectorの情報を使用しているので、ここを通らない。
                effecter = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetEffector(effectName);

                findGroups = audioMixer.FindMatchingGroups(effecter.file_name);
            }
            else
            {
                // BGM：dString_bgmのエフェクト名
                // SE：SoundEffect
                findGroups = audioMixer.FindMatchingGroups(effectName);
            }

            // Every pool channel is rerouted, while the separate source keeps its group.
            foreach(var channel in SeChannelList)
            {
                channel.outputAudioMixerGroup = findGroups[0];
            }
        }

        /// <summary>
        /// Resets the given source to full volume and routes it to the supplied group.
        /// </summary>
        public void SetMixerVolume(AudioSource audioSource, float volume, AudioMixerGroup audioMixerGroup, string mixerName)
        {
            audioSource.volume = 1.0f;
            audioSource.outputAudioMixerGroup = audioMixerGroup;
        }

        private bool IsChannel(int selectChannel)
        {
            bool channelFlag = false;
            // Example: 1 and 20 return true, while 0 and 21 return false.
            if ((selectChannel > 0) && (selectChannel <= SE_MaxChannel))
            {
                channelFlag = true;
            }
            return channelFlag;
        }

        /// <summary>
        /// TestSe用のフェードタイム
        /// </summary>
        public int FadeTime
        {
            // Exposes the inherited fadeTime that StopSE and the fading ChangeVolumeSe overwrite.
            get { return fadeTime; }
            set { fadeTime = value; }
        }

        public float SEVolume
        {
            // Reports the separate source's volume, not the volume of any pool channel.
            get { return soundSource.volume;}
        }

        public bool PlaySeFlag(int channel = 0)
        {
            // Here 0 means index 0 itself, unlike PlaySE, where 0 means playChannel.
            return SeChannelList[channel].isPlaying;
        }

        public AudioSource GetAudioSource(int _channel)
        {
            // The index must lie in 0 to SE_MaxChannel − 1, and the pool must already be built.
            return SeChannelList[_channel];
        }
    }
}
