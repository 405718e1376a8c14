using System;

namespace Ralronix.CLR.Controller
{
    /// <summary>
    /// A target the controller knows how to measure. The <see cref="TargetCatalog"/> loads every
    /// public class that implements it from the assemblies it is given; the members that run a
    /// target belong to the native bridge, which is outside this library.
    /// </summary>
    public interface ITarget
    {
    }
}
