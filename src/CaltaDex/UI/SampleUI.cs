/*
 * Defines a delegate taking a bool and a struct holding one of them.
 */
namespace CaltaDex.UI
{
    public delegate void SampleAction(bool value);

    public struct SampleConfigAction
    {
        public SampleAction cofigAction;
    }
}
