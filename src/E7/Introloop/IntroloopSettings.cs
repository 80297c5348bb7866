/*
 * Holds inspector-editable Introloop defaults: a mixer group to route audio to, a default fade
 * length and a verbose-logging switch, plus two internal path and name-prefix constants.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace E7.Introloop
{
    class IntroloopSettings : MonoBehaviour
    {
        internal const string defaultTemplatePathWithoutFileName = "Introloop/";
        internal const string singletonObjectPrefix = "Singleton-";

        /// <summary>
        /// The Space and Header attributes only group these fields in the Unity inspector.
        /// </summary>
        [Space(8f)]
        [Header("Settings")]
#pragma warning disable 0649
        public AudioMixerGroup routeToMixerGroup; // "To Mixer Group"
        [PositiveFloat("Sec.")]
        public float defaultFadeLength; // "Default Fade Length"
        public bool logInformation; // "Debug Log Verbose"
#pragma warning restore 0649
    }
}
