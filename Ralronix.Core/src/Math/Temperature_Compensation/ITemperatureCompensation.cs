using System;
using System.Collections.Generic;

namespace Ralronix.Core.Math.Temperature_Compensation
{
    /// <summary>
    /// This interface gets implemented by classes that should perform temperature compensation in the host.
    /// </summary>
    public interface ITemperatureCompensation
    {
        /// <summary>
        /// This method gets called by the host to perform temperature compensation on the 
        /// device with the given equation parameters
        /// </summary>
        /// <param name="parameters">The equation parameters (for instance the thermal expansion coefficients).</param>
        /// <returns>Returns true when the setting of parameters was successful or when there are no parameters to set.</returns>
        bool SetParameters(List<double> parameters);

        /// <summary>
        /// This method applies temperature compensation over a cartesian X value.
        /// </summary>
        /// <param name="x">X value</param>
        /// <returns>Temperature compensated X value</returns>
        double XCompensate(double x);

        /// <summary>
        /// This method applies temperature compensation over a cartesian Y value.
        /// </summary>
        /// <param name="y">Y value</param>
        /// <returns>Temperature compensated Y value</returns>
        double YCompensate(double y);
        
        /// <summary>
        /// This method applies temperature compensation over a cartesian Z value.
        /// </summary>
        /// <param name="z">Z value</param>
        /// <returns>Temperature compensated Z value</returns>
        double ZCompensate(double z);

        /// <summary>
        /// This method applies temperature compensation over a cartesian I value.
        /// </summary>
        /// <param name="i">I value</param>
        /// <returns>Temperature compensated I value</returns>
        double ICompensate(double i);

        /// <summary>
        /// This method applies temperature compensation over a cartesian J value.
        /// </summary>
        /// <param name="j">J value</param>
        /// <returns>Temperature compensated J value</returns>
        double JCompensate(double j);

        /// <summary>
        /// This method applies temperature compensation over a cartesian K value.
        /// </summary>
        /// <param name="k">K value</param>
        /// <returns>Temperature compensated K value</returns>
        double KCompensate(double k);
    }
}
