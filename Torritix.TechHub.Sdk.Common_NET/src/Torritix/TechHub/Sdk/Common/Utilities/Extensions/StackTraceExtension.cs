/*
 * Scans a StackTrace for the first frame whose method's declaring type implements a given
 * interface. The scan can start from the newest frame or the oldest frame. Only the first
 * frameCount frames are examined, and any extra count is clamped to the frames that actually
 * exist.
 */
using System.Diagnostics;

namespace Torritix.TechHub.Sdk.Common.Utilities.Extensions;

public static class StackTraceExtension
{
    public static Type? GetCallerImplementingInterface<T>(this StackTrace stackTrace, int frameCount, StackWalkDirection stackWalkDirection)
        where T : class
    {
        // A count of zero or less would leave no frames to scan, so it is rejected.
        if (frameCount <= 0) throw new ArgumentOutOfRangeException(nameof(frameCount));

        if (!typeof(T).IsInterface) throw new ArgumentException("The generic parameter must be an interface", nameof(frameCount));

        // GetInterfaces includes inherited interfaces. A frame with no method or no declaring type
        // counts as no match.
        static bool interfaceImplementedByTypeExists(Type interfaceType, StackTrace stackTrace, int i) =>
            stackTrace.GetFrame(i).GetMethod()?.DeclaringType?.GetInterfaces().Contains(interfaceType) is true;

        var isComingFromLastCall = stackWalkDirection == StackWalkDirection.OldFrameFirst;
        // OldFrameFirst walks down to 0 from one less than whichever of frameCount or
        // stackTrace.FrameCount is smaller. NewFrameFirst stops at whichever of frameCount or FrameCount is
        // smaller.
        var halt = stackWalkDirection == StackWalkDirection.OldFrameFirst ? -1 : Math.Min(frameCount, stackTrace.FrameCount);
        var step = isComingFromLastCall ? -1 : 1;
        // For example, with frameCount 5 and a trace of 3 frames, NewFrameFirst checks frames 0,
        // 1, 2, and OldFrameFirst checks frames 2, 1, 0.
        var i = isComingFromLastCall ? Math.Min(frameCount, stackTrace.FrameCount) - 1 : 0;

        while (i != halt)
        {
            var type = interfaceImplementedByTypeExists(typeof(T), stackTrace, i) ? stackTrace.GetFrame(i).GetMethod()?.DeclaringType : null;
            if (type != null) return type;
            i += step;
        }

        return null;
    }

    /// <summary>
    /// Frame 0 is the most recent call, so this overload returns the nearest matching caller.
    /// </summary>
    public static Type? GetCallerImplementingInterface<T>(this StackTrace stackTrace, int frameCount)
        where T : class =>
        stackTrace.GetCallerImplementingInterface<T>(frameCount, StackWalkDirection.NewFrameFirst);
}
