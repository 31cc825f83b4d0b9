/// <summary>
/// Extends AIIntelligentProperty with a special-move property value and a start time for special
/// moves (default 2).
/// </summary>
public class RobotIntelligentProperty : AIIntelligentProperty {
		
	//-------------------------AI配置属性--------------------//
	
	//智能转弯特性--翻滚还是垂直旋转
	public float specialProp;
	
	//开始执行特技动作的时间
	public float startSpecialMoveTime = 2f;
	
	
}
