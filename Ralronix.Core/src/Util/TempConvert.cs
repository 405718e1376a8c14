using System;

namespace Ralronix.Core.Util
{
    /// <summary>
    /// Delegate helper to Convert A (String) temperature units to B (C or F)
    /// </summary>
    /// <param name="datain">Temperature Data to be Converted</param>
    /// <returns>Converted Temperature</returns>
    internal delegate double TempConvert(double datain);
}
