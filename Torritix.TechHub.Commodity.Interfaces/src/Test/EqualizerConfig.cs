/*
 * Equalizer settings of three band levels with value equality: Equals, both operators and
 * GetHashCode all use Bass, MidRange and Treble, so instances with equal levels count as the same.
 */
using System;
using System.Collections.Generic;

namespace Torritix.TechHub.Commodity.Test
{
    public class EqualizerConfig : IEquatable<EqualizerConfig>
    {
        public EqualizerConfig(int bass, int midRange, int treble)
        {
            Bass = bass;
            MidRange = midRange;
            Treble = treble;
        }

        public int Bass { get; set; }

        public int MidRange { get; set; }

        public int Treble { get; set; }

        public bool Equals(EqualizerConfig other) => !(other is null) && Bass == other.Bass &&
                   MidRange == other.MidRange && Treble == other.Treble;

        /// <summary>
        /// Seed 17, factor 23: Bass 1, MidRange 2, Treble 3 gives 391+1=392, 392*23+2=9018,
        /// 9018*23+3=207417.
        /// </summary>
        public override int GetHashCode() => ((17 * 23 + Bass.GetHashCode()) * 23 +
                   MidRange.GetHashCode()) * 23 + Treble.GetHashCode();

        public override string ToString() => $"EqualizerConfig {{ Bass = {Bass}, MidRange = {MidRange}, Treble = {Treble} }}";

        public override bool Equals(object obj) => Equals(obj as EqualizerConfig);

        /// <summary>
        /// EqualityComparer.Default treats two nulls as equal and one null as unequal, and
        /// otherwise calls Equals(EqualizerConfig).
        /// </summary>
        public static bool operator ==(EqualizerConfig left, EqualizerConfig right) => EqualityComparer<EqualizerConfig>.Default.Equals(left, right);

        public static bool operator !=(EqualizerConfig left, EqualizerConfig right) => !(left == right);
    }
}
