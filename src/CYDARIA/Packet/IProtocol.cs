using System.IO;
using System.Runtime.InteropServices;

namespace CYDARIA.Packet
{
	// Sequential like the packets that derive from it; the runtime refuses a sequential class over an auto-layout base.
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public abstract class IProtocol
	{
		public abstract bool Encode(MemoryStream stream);
		public abstract int Decode(byte[] byteArray, int startOffset = 0);
	}
}
