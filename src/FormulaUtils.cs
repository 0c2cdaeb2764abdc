using UnityEngine;

///
/// <summary>
/// Class FormulaUtils.
/// </summary>
/// 

public class FormulaUtils {
	
	
	public FormulaUtils() {}
	
	
	/// <summary>
	/// To the power of formula
	/// </summary>
	/// <returns>The strength.</returns>
	/// <param name="base">Base.</param>
	/// <param name="level">Level.</param>
	/// <param name="ratio">Ratio.</param>
	public static int strength(int @base, int level, double ratio) {
		// Floors base × ratio^level, e.g. 100 × 1.1² = 121. Passing an int ratio selects the other
		// overload instead.
		return (int) System.Math.Floor(@base * System.Math.Pow(ratio, level));
	}
	//仙术的消凡
	public static int xianshu(int baseCost,int level,double ratio){
		return (int) System.Math.Floor(baseCost * System.Math.Pow(ratio, level));
	}
	/// <summary>
	/// 力量成长函数 设计师给的表
	/// </summary>
	/// <param name="lv"></param>
	/// <returns></returns>
	private static int f(int lv)
	{
		int a = 1;
		int b = 4;
		return lv * a + b;
	}
	/// <summary>
	/// 强化 临界值的实现
	/// </summary>
	/// <param name="baseValue"></param>
	/// <param name="lv"></param>
	/// <param name="ratio"></param>
	/// <returns></returns>
	public static int strength(int baseValue, int lv, int ratio)
	{
		float s = 0.01f;
		// Floors base + (lv+4)·ratio·lv/100, e.g. 100 + 9·10·5·0.01 = 104.5, which gives 104.
		return (int)System.Math.Floor(baseValue + f(lv) * ratio * lv * s);
	}

	//强化 临界值的花费计算
	public static int stregthCost(int baseCost, int lv)
	{
		// baseCost × (lv+4), e.g. 50 at lv 3 gives 350.
		return baseCost * f(lv);
	}



}
