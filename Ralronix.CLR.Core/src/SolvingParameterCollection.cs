/*
 * Keeps SolvingParameter objects in CollectionBase's list, with typed add, remove and search, and
 * lookup by position or by the string each item's ToString returns.
 */
using System;

namespace Ralronix.CLR.Core
{
public class SolvingParameterCollection : System.Collections.CollectionBase
{
        public void Remove( SolvingParameter sp )
		{
			List.Remove( sp );
		}

		public int IndexOf( SolvingParameter sp )
		{
			return( List.IndexOf( sp ) );
		}

		public bool Contains( SolvingParameter sp )
		{
			return( List.Contains( sp ) );
		}
		public SolvingParameter this[ string name ]
		{
			get
			{
				SolvingParameter param = null;
				// Linear scan: the first item whose ToString equals name wins, and null comes back
				// when none matches.
				foreach( SolvingParameter p in this )
				{
					if( p.ToString() == name )
					{
						param = p;
						break;
					}
				}
				return param;
			}
		}
		public SolvingParameter this[ int index ]
		{
			get
			{
				// An index outside the list throws.
				return( (SolvingParameter)( List[index] ) );
			}
		}
		public SolvingParameter this[ int index, string paramName ]
		{
			get
			{
				SolvingParameter sp = (SolvingParameter)( List[index] );
				return(  sp );
			}
		}
		public void Add( SolvingParameter param )
		{
			List.Add( param );
		}
}

} // namespace 
