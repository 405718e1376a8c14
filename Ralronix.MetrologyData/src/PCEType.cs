using System.Diagnostics.CodeAnalysis;

namespace Ralronix.MetrologyData
{
	/// <summary>
	/// Defines the set of supported PCE types.
	/// </summary>
	public enum PCEType { BlackSun, MuxBlackSun };
}
