// Stand-in for the parts of the Introloop audio package that the bundled IntroloopPlayer<T> and
// IntroloopSettings (src/E7/Introloop) build on: the non-generic player base with its singleton
// maker, and the [PositiveFloat] inspector attribute.
using System;
using UnityEngine;

namespace E7.Introloop
{
    public abstract class IntroloopPlayer : MonoBehaviour
    {
        protected virtual bool IsIntroloopSubclass => false;

        /// <summary>Makes the one player of that type on a kept object of its own.</summary>
        protected static T MakeSingletonInstance<T>() where T : IntroloopPlayer
        {
            GameObject holder = new GameObject("Singleton-" + typeof(T).Name);
            DontDestroyOnLoad(holder);
            return holder.AddComponent<T>();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PositiveFloatAttribute : PropertyAttribute
    {
        public PositiveFloatAttribute(string unit) { }
    }
}
