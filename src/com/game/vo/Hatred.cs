/*
 * Plain record pairing a typed id with an unsigned value; it has fields only.
 */
namespace com.game.vo
{
	public class Hatred
	{
		//TYPE
		public int type;
		public ulong id;
		public uint value;
		public Hatred()
		{
		
		}
	}
}
