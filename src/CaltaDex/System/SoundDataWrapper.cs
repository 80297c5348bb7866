/*
 * Turns script sound commands into calls on the AudioManager singleton for background music, sound
 * effects, system sounds, ambient sound and voices. Playing is a setup call followed by a play
 * call on the same manager. Stopping or pausing first stores a fade time on the manager and then
 * calls the stop or pause method. Each method looks the singleton up again, so the wrapper keeps
 * no state of its own.
 */
namespace CaltaDex.System
{
    using UnityEngine;

    public class SoundDataWrapper
    {
        public void PlayBgm(string soundName, int fadeTime, int volumeValue, int startTime, string regFileName, int regVolumeValue, bool loopFlag, int loopStartTime)
        {
            // Setup comes first so that PlayLoopBGM acts on the track just configured.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.AdventureSetUp(soundName, fadeTime, volumeValue, loopStartTime, loopFlag);
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.PlayLoopBGM();
        }

        public void SetEffectSe(string effectType)
        {
        }

        public void SetEffectAmbSe(string effectType)
        {
        }

        public void SetAutoAmbSe(string playFlag)
        {
        }

        public void SetVolumeBgm(int volumeValue, int fadeTime)
        {
            // AudioManager takes the fade time first and the volume second, the reverse of this
            // method's order.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.ChangeFadeVolumeBGM(fadeTime, volumeValue);
        }

        public void SetVolumeSe(int playChannel, int volumeValue, int fadeTime)
        {
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.ChangeVolumeSE(playChannel, volumeValue, fadeTime);
        }

        public void SetVolumeAmbSe(int volumeValue = 100, int fadeTime = 0)
        {
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.ChangeVolumeAmbSE(volumeValue);
        }

        public void SetVolumeVoice(int playChannel, int volumeValue, int fadeTime)
        {
            // AudioManager takes the volume first and the channel second here, the reverse of this
            // method's order.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.ChangeVolumeVoice(volumeValue, playChannel);
        }

        public void WaitVoice(int playChannel, WaitScriptController.CancelType cancelType = WaitScriptController.CancelType.AllTypeCancel)
        {
        }

        public void PlaySe(int playChannel, string soundName, int repeatFlag, int volumeValue, int fadeTime, int startTime, string regFileName, int regVolumeValue)
        {
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.AdventureSeSetUp(playChannel, regFileName, volumeValue, fadeTime, startTime, repeatFlag);
            // repeatFlag 1 plays once; any other value, such as 0 or 2, plays on a loop.
            if(repeatFlag != 1)
            {
                SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.PlayLoopSE(playChannel);
            }
            else
            {
                SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.PlaySE(playChannel);
            }
        }

        public void PlaySysSe(int playChannel, string soundName, int repeatFlag = 1, int volumeValue = 100, int fadeTime = 0, int startTime = 0)
        {
            // Same repeat rule as PlaySe; the default repeatFlag of 1 plays the system sound once.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.AdventureSysSeSetUp(playChannel, soundName, repeatFlag, volumeValue, fadeTime, startTime);
            if(repeatFlag != 1)
            {
                SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.PlayLoopSysSE(playChannel);
            }
            else
            {
                SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.PlaySysSE(playChannel);
            }
        }

        public void PlayAmbSe(string soundName, int volumeValue = 100, int fadeTime = 0, int startTime = 0)
        {
            DataBaseHolder dataReader = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // Ambient sound takes no channel argument, unlike effects and voices.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.AdventureAmbSeSetUp(soundName, volumeValue, fadeTime, startTime);
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.PlayAmbSE();
        }

        public void PlayVoice(int playChannel, string voiceName, int volumeValue = 100, int fadeTime = 0, int startTime = 0)
        {
            DataBaseHolder dataReader = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // Voices are set up and played on a numbered channel, as sound effects are.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.VoiceSetUp(playChannel, voiceName, volumeValue, fadeTime, startTime);
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.PlayVoice(playChannel);
        }

        public void SetWaitSe(int playChannel, WaitScriptController.CancelType cancelType = WaitScriptController.CancelType.AllTypeCancel)
        {
        }

        public void StopBgm(int fadeTime = 0)
        {
            // The fade time is stored on the manager before StopBGM is called; the call itself
            // passes 0.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.FadeTimeBGM = fadeTime;
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.StopBGM(0);
        }

        public void StopSe(int playChannel, int fadeTime = 0)
        {
            // Same order as StopBgm: store the fade on FadeTimeSE, then stop the channel.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.FadeTimeSE = fadeTime;
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.StopSE(playChannel, 0);
        }

        public void StopSysSe(int playChannel)
        {
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.StopSysSE(playChannel);
        }

        public void StopAmbSe(int fadeTime = 0)
        {
            // Same order again: the fade goes on FadeTimeAmbSE before StopAmbSE runs.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.FadeTimeAmbSE = fadeTime;
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.StopAmbSE();
        }

        public void PauseBgm(bool isPause, int fadeTime)
        {
            // The fade time is stored before either branch; isPause false resumes the music and
            // true pauses it.
            SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.FadeTimeBGM = fadeTime;
            if(!isPause)
            {
                SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.UnPauseBGM();
            }
            else
            {
                SingletonMonoBehaviour<CaltaDex.UI.AudioManager>.Instance.PauseBGM();
            }
        }
    }
}
