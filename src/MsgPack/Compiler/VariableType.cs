/*
 * Two-member enum: Local has value 0 and Arg has value 1.
 */
namespace MsgPack.Compiler
{
    public enum VariableType
    {
        Local,
        Arg,
    }
}
