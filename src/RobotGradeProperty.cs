/// <summary>
/// Extends AIIntelligentProperty with increase values for an enemy's HP, missile damage, cannon
/// damage, speed and search rotation speed.
/// </summary>
public class RobotGradeProperty : AIIntelligentProperty {
		
	
	
	
	//-----------------AI配置属性-------只差提高的百分比————————//
	
	//——————————血量敌机血量提升属性————————//
	public float increaseOfHP;
	 
	
	//导弹伤害提升属性
	public float increaseOfMissleDamage;
	
	//机炮伤害提升属性
	public float increaseOfCannonDamage;
	
	
	
	//速度提升属性
	public float increaseOfSpeed;
	 
	//搜索转动速度(目标转动速度)
	public float increaseOfSearchRotateSpeed;
	 
	//--------------------------------------------------------//
	
	
	
}
