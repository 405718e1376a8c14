using System;
using System.Globalization;
using Ralronix.CLR.MathLibCS;

namespace Ralronix.CLR.Core
{
    /// <summary>
    /// An azimuth, elevation, range point with the quality of its measurement. NaN marks an unset
    /// quality, as in AzElRangeVectorQuality.
    /// </summary>
    public class AzElRangeQuality : AzElRange
    {
        public double Quality = double.NaN;

        public AzElRangeQuality() { }

        public AzElRangeQuality(AzElRange pt, double quality)
            : base(pt)
        {
            Quality = quality;
        }

        /// <summary>
        /// One tab-separated line: Az, El (radians), Range (metres) and Quality.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:R}\t{1:R}\t{2:R}\t{3:R}", Az, El, Range, Quality);
        }
    }
}
