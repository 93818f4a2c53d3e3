/*
 * Reserves 8 bytes aligned to 8 by its long field; managed code sees nothing inside.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

namespace CrtImplementationDetails
{
    [StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
    internal struct LanguageSupport
    {
        private long _alignment;
    }
}
