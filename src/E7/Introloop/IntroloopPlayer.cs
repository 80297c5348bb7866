using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

namespace E7.Introloop
{
    /// <summary>
    /// The exception can be serialized. The protected constructor below restores it from
    /// SerializationInfo.
    /// </summary>
    [Serializable]
    class IntroloopException : System.Exception
    {
        public IntroloopException() { }
        public IntroloopException(string message) : base(message) { }
        public IntroloopException(string message, System.Exception inner) : base(message, inner) { }
        protected IntroloopException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// A class for defining a singleton IntroloopPlayer in a intuitive way.
    /// Basically, just inherit from this class and call T.Get to get your instance.
    /// If the instance does not exist, it will be added to the scene.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class IntroloopPlayer<T> : IntroloopPlayer where T : IntroloopPlayer
    {
        protected override bool IsIntroloopSubclass => true;

        /// <summary>
        /// Each closed type T has its own static instance.
        /// </summary>
        private static T instance;
        public static T Get
        {
            get
            {
                // The instance is created on first access to Get and reused after that.
                if (IntroloopPlayer<T>.instance == null)
                {
                    IntroloopPlayer<T>.instance = IntroloopPlayer.MakeSingletonInstance<T>();
                }
                return IntroloopPlayer<T>.instance;
            }
        }
    }
}
