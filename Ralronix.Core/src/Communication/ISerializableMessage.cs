using System;

namespace Ralronix.Core.Communication
{
	/// <summary>
	/// Each message in the communications protocol must implement this interface.
	/// </summary>
	public interface ISerializableMessage
	{
		/// <summary>
		/// The type of message this is.
		/// </summary>
		ushort Type
		{ 
			// Identifies the message kind, so each implementing message class needs its own value.
			get; 
		}

		/// <summary>
		/// Serialize this message to a byte buffer.
		/// </summary>
		byte[] Serialize ();

		/// <summary>
		/// Deserialize a byte buffer into this message.
		/// </summary>
		void Deserialize ( byte[] data, ref int index );
	}
}
