/*
 * Holds one UnityAction<bool> callback as a field of a struct.
 */
using UnityEngine.Events;

namespace CaltaDex.UI
{
    public struct VoiceConfigAction
    {
        public UnityAction<bool> action;
    }
}
