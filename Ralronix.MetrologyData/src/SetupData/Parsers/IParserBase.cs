/*
 * Contract for parsers that read a named file into a given MetrologySetupData.
 */
using System;

namespace Ralronix.MetrologyData.SetupData.Parsers
{
    public interface IParserBase
    {
        /// <summary>
        /// Returns nothing, so results go into the passed setup object.
        /// </summary>
        void Parse(String filename, MetrologySetupData refMetrologySetupData);
    }
}
