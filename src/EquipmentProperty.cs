/*
 * Static lookup tables of modifiers and base values for fighters, cannons and missiles. The rows
 * line up by position with matching name arrays. Each category has a display table and a separate
 * property table of the same shape, a base-value array, and a name-keyed dictionary that starts
 * empty. InitEquipmentProperty only empties the three dictionaries, and every array keeps its
 * initial values.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentProperty
{
	/// <summary>
	/// Name-keyed store for fighter rows; nothing in this class adds entries, and
	/// InitEquipmentProperty empties it.
	/// </summary>
	public static Dictionary<string, float[]> fighterPropertyTable = new Dictionary<string, float[]>();
	/// <summary>
	/// Nine names, the same count as the rows in each fighter table below. NetworkAIFighterProperty
	/// and fighterProperty hold identical numbers, while showFighterProperty differs from them: for
	/// example, its second row starts with 0.06 where theirs start with 0.12.
	/// </summary>
	public static string[] fighterNames = { "P47", "P51", "F4U", "ZERO", "FOCKE", "P38", "P40", "TBF", "JU87" };
	/// 视觉效果
	public static float[][] showFighterProperty = new float[][]{
		
		//防御 速度 敏捷 油料 水平回转速度 大角度翻转速度 方向舵控制 垂直瞄准灵敏度 水平瞄准灵敏度 载弹量
		new float[9]{0,   0, 0.05f, 0.06f, 0,       0,      0, 0, 0},
		new float[9]{0.06f, 0.05f,    0,     0,     0,      0,      0, 0.06f, 1},
		new float[9]{0,      0.08f,  0.07f, 0.07f, 0,       0,      0, 0, 2},
		new float[9]{0,      0.12f,    0,     0.15f, 0.02f, 0,      0, 0.06f, 0},
		new float[9]{0,      0.15f,  0.1f, 0.06f, 0,       0,      0, 0.06f, 2},
		new float[9]{0.13f, 0.1f,   0.1f, 0.12f, 0.02f, 0,      0, 0.12f, 1},
		new float[9]{0.15f, 0.14f, 0.1f, 0.14f, 0.03f, 0,      0, 0.18f, 1},
		new float[9]{0.05f, 0.25f, 0.1f, 0.15f, 0.03f, 0,      0, 0.12f, 2},
		new float[9]{0.08f, 0.22f, 0.15f, 0.26f, 0.05f, 0,      0, 0.12f, 0}
		
	};
	/// 属性效果
	public static float[][] NetworkAIFighterProperty = new float[][]{
		
		//防御 速度 敏捷 油料 水平回转速度 大角度翻转速度 方向舵控制 垂直瞄准灵敏度 水平瞄准灵敏度 载弹量
		new float[9]{0,   0,      0.05f, 0.06f, 0,       0,      0, 0, 0},
		new float[9]{0.12f,   0.05f, 0,     0,     0,      0,      0, 0.06f, 1},
		new float[9]{0,      0.28f,0.07f,  0.07f, 0,       0,     0, 0, 2},
		new float[9]{0.06f, 0.32f,    0,     0.35f, 1,    0,      0, 0.06f, 0},
		new float[9]{0.06f,     0.65f,0.1f, 0.16f, 0,       0,     0, 0.06f, 2},
		new float[9]{0.25f,0.3f,   0.1f, 0.22f, 1,    0,      0, 0.12f, 1},
		new float[9]{0.33f, 0.64f, 0.1f, 0.34f, 1.5f,  0,     0, 0.18f, 1},
		new float[9]{0.17f, 1.25f, 0.1f, 0.35f, 1.5f,  0,      0, 0.12f, 2},
		new float[9]{0.2f, 0.72f, 0.15f, 0.66f, 2.5f,  0,      0, 0.12f, 0}
		
	};
	/// 飞机基础属性	
	public static float[] fighterBaseProperty = new float[8]{
		180,    //油料
		100,    //速度
		100,    //敏捷
		1,      //水平回转速度
		0.02f,  //方向舵空中回转速度
		4,      //大角度翻转速度
		192,     //装甲强度
		40		//载弹量
	};
	/// 飞机转化之后的类似于属性表导入进来的属性
	public static float[][] fighterProperty = new float[][]{
		
		//防御 速度 敏捷 油料 水平回转速度 大角度翻转速度 方向舵控制 垂直瞄准灵敏度 水平瞄准灵敏度 载弹量
		new float[9]{0,   0,      0.05f, 0.06f, 0,       0,      0, 0, 0},
		new float[9]{0.12f,   0.05f, 0,     0,     0,      0,      0, 0.06f, 1},
		new float[9]{0,      0.28f,0.07f,  0.07f, 0,       0,     0, 0, 2},
		new float[9]{0.06f, 0.32f,    0,     0.35f, 1,    0,      0, 0.06f, 0},
		new float[9]{0.06f,     0.65f,0.1f, 0.16f, 0,       0,     0, 0.06f, 2},
		new float[9]{0.25f,0.3f,   0.1f, 0.22f, 1,    0,      0, 0.12f, 1},
		new float[9]{0.33f, 0.64f, 0.1f, 0.34f, 1.5f,  0,     0, 0.18f, 1},
		new float[9]{0.17f, 1.25f, 0.1f, 0.35f, 1.5f,  0,      0, 0.12f, 2},
		new float[9]{0.2f, 0.72f, 0.15f, 0.66f, 2.5f,  0,      0, 0.12f, 0}	
	};

	/// <summary>
	/// Same rule as the fighter dictionary: it starts empty and is cleared by
	/// InitEquipmentProperty.
	/// </summary>
	public static Dictionary<string, float[]> cannonPropertyTable = new Dictionary<string, float[]>();
	/// <summary>
	/// Seven names, matching the seven rows of seven values in each cannon table.
	/// </summary>
	public static string[] cannonNames = { "R220", "R225", "R230","R240", "R245", "R425", "R430" };
	/// <summary>
	/// Holds the same numbers as cannonProperty but is a separate array instance, so changing one
	/// at runtime leaves the other as it was.
	/// </summary>
	public static float[][] showCannonProperty = new float[][]{

		//精度 飞行速度 发射间隔 射程 枪口初速度 弹药种类 总载弹量
        new float[7]{0, 0, 0, 0, 0, 1, 0},
		new float[7]{0.1f, 0, 0.15f, 0, 0, 0, 500},  		
        new float[7]{0.15f, 0, 0.1f, 0, 0, 0, 1500}, 
		new float[7]{0.2f, 0.2f, 0.25f, 0, 0, 0, 2000}, 
		new float[7]{0.25f, 0.2f, 0.2f, 0, 0, 0, 2000}, 		
        new float[7]{0.4f, 0.35f, 0.4f, 0, 0, 0, 2200}, 
        new float[7]{0.5f, 0.35f, 0.5f, 0, 0, 0, 2200},		
	};
	/// <summary>
	/// Five base values, read in the order their trailing comments list.
	/// </summary>
	public static float[] cannonBaseProperty = new float[5]{
        2,  //单个弹毁伤加成
        4,  //发射间隔 end
        40, //射程  end 	
		3, //枪口初速度
        1500, //载弹量
	};	
	public static float[][] cannonProperty = new float[][]{

		//精度 飞行速度 发射间隔 射程 枪口初速度 弹药种类 总载弹量
        new float[7]{0, 0, 0, 0, 0, 1, 0},
		new float[7]{0.1f, 0, 0.15f, 0, 0, 0, 500},  		
        new float[7]{0.15f, 0, 0.1f, 0, 0, 0, 1500}, 
		new float[7]{0.2f, 0.2f, 0.25f, 0, 0, 0, 2000}, 
		new float[7]{0.25f, 0.2f, 0.2f, 0, 0, 0, 2000}, 		
        new float[7]{0.4f, 0.35f, 0.4f, 0, 0, 0, 2200}, 
        new float[7]{0.5f, 0.35f, 0.5f, 0, 0, 0, 2200},		
	};

	/// <summary>
	/// Starts empty, like the other two dictionaries.
	/// </summary>
	public static Dictionary<string, float[]> missilePropertyTable = new Dictionary<string, float[]>();
	public static string[] missileNames = {"A10","A31","A33","A51","A53","A71","A73"};
    /// <summary>
    /// Differs from missileProperty only in the fourth value of each row, for example 0.1 against
    /// 0.038, 0.25 against 0.096 and 0.4 against 0.154.
    /// </summary>
    public static float[][] showMissileProperty = new float[][]{
        //精度 飞行速度 发射间隔 射程 弹药种类 射程
        new float[6]{0, 0, 0, 0, 1, 0},
        new float[6]{0.3f, 0, 0.15f, 0, 0, 200},
        new float[6]{0.5f, 0.2f, 0,    0.1f, 0, 200},
        new float[6]{0.6f, 0.4f, 0.25f, 0.25f, 0, 300},
        new float[6]{0.7f, 0.2f, 0.25f, 0.25f, 0, 300},
        new float[6]{1, 1, 0.35f, 0.4f, 0, 500},
        new float[6]{1.2f, 1.2f, 0.35f, 0.4f, 0, 500}
     };
	/// <summary>
	/// Four base values; unlike the tables, this array has no per-model rows.
	/// </summary>
	public static float[] missileBaseProperty = new float[4]{
        25, //单枚导弹毁伤值
        25,  //最大搜索范围 0.05km
        50,  //最小搜索范围 0.2km
		2600 // 载弹量
    };
	public static float[][] missileProperty = new float[][]{
        //精度 飞行速度 发射间隔 射程 弹药种类 射程
        new float[6]{0, 0, 0, 0, 1, 0},
        new float[6]{0.3f, 0, 0.15f, 0, 0, 200},
        new float[6]{0.5f, 0.2f, 0,    0.038f, 0, 200},
        new float[6]{0.6f, 0.4f, 0.25f, 0.096f, 0, 300},
        new float[6]{0.7f, 0.2f, 0.25f, 0.096f, 0, 300},
        new float[6]{1, 1, 0.35f, 0.154f, 0, 500},
        new float[6]{1.2f, 1.2f, 0.35f, 0.154f, 0, 500}
     };

    /// <summary>
    /// Zero-length array, so any index into it throws unless Length is checked first.
    /// </summary>
    public static float[] fixedProperty=new float[0];

	public static void InitEquipmentProperty()
	{
        // Clearing empty dictionaries has no effect, so this is harmless to call repeatedly; the
        // arrays are never reset here.
        missilePropertyTable.Clear();
        fighterPropertyTable.Clear();
        cannonPropertyTable.Clear();
	}
}
