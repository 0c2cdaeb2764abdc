/*
 * Carries a single monster id, with an empty constructor and no behavior.
 */
namespace com.game.vo
{
	public class MonsterParamStruct
	{
		public uint MonsterId;
	
		public MonsterParamStruct()
		{
		
		}
	}
}
