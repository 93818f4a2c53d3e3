/*
 * Two stack-walk orders numbered from 1, so default(StackWalkDirection), which is 0, matches
 * neither member.
 */
namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions
{
    public enum StackWalkDirection
    {
        NewFrameFirst = 1,
        OldFrameFirst = 2
    }
}
