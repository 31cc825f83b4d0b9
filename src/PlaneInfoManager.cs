/*
 * Shows a plane's five stat rows, each a label, a percentage text and a multi-value bar, filled
 * from DataManager plane data, the profile's durability and the plane's owned tech levels. Setting
 * PlaneName or calling Init recomputes every row. The "RepairPlane" message spends credits,
 * restores durability and calls Init again for the stored planeName, so planeName must be set
 * before a repair arrives. Hide toggles all fifteen widgets together.
 */
using UnityEngine;

public class PlaneInfoManager : MonoBehaviour
{		
	public SpriteText agilityText;
	public SpriteText agilityValText;
	public Multiprogressbar agilityBar;
	
	public SpriteText armorText;
	public SpriteText armorValText;
	public Multiprogressbar armorBar;
	
	public SpriteText damageText;
	public SpriteText damageValText;
	public Multiprogressbar damageBar;
	
	public SpriteText critText;
	public SpriteText critValText;
	public Multiprogressbar critBar;
	
	public SpriteText energyText;
	public SpriteText energyValText;
	public Multiprogressbar energyBar;
	
	public string planeName;
	/// <summary>
	/// Plane data from the last Init call, replaced on each call.
	/// </summary>
	private PlaneObject po;
	void Start()
	{	
		// Added here and removed in OnDestroy, so a destroyed panel receives no further repair
		// messages.
		Messenger<int>.AddListener("RepairPlane", RepairPlane);
	}
	void OnDestroy()
	{	
		Messenger<int>.RemoveListener("RepairPlane", RepairPlane);
	}
	void RepairPlane(int credits)
	{
		// AddCredit is passed a negative amount to charge for the repair; a false result takes the
		// else branch and no durability changes.
		if(MonoSingleton<UserProfile>.inst.AddCredit(-credits))
		{
			// Restores the profile's current fighter, then redraws the rows for planeName.
			MonoSingleton<UserProfile>.inst.AddFighterDurability(MonoSingleton<UserProfile>.inst.CurrentFighter);
			Init(planeName);
		}else{
			// Not enough credits: brings in the MoreCredit popup over this object.
			MenuOfPopupPage.inst.BringIn(gameObject);
			MenuOfPopupPage.inst.Pop = Popups.MoreCredit;
		}
	}
	public void Hide(bool hide)
	{
		agilityText.Hide(hide);
		agilityValText.Hide(hide);
		agilityBar.Hide(hide);
		
		armorText.Hide(hide);
		armorValText.Hide(hide);
		armorBar.Hide(hide);
		
		damageText.Hide(hide);
		damageValText.Hide(hide);
		damageBar.Hide(hide);
		
		critText.Hide(hide);
		critValText.Hide(hide);
		critBar.Hide(hide);
		
		energyText.Hide(hide);
		energyValText.Hide(hide);
		energyBar.Hide(hide);
	}
	public string PlaneName
	{
		get{return planeName;}
		// Assigning the property also rebuilds every stat row; writing the field directly does
		// not.
		set
		{
			planeName = value;
			Init(planeName);
		}
	}
	public void Init(string planeName)
	{
		po = DataManager.Planes[planeName];
		po.GetAdditionProperty();
		// Durability fraction applied to every boosted value below; a plane the user doesn't own
		// is drawn at full strength, percent 1.
		float percent = Utils.GetDuraPercent(MonoSingleton<UserProfile>.inst.Durability(planeName),po.durability);
		if(!MonoSingleton<UserProfile>.inst.OwnerFighters.Contains(planeName)){
			percent = 1f;
		}
		// Tech level owned for this plane, 0 when the plane or tech is missing from OwnerTechs; it
		// indexes the tech's propertyValue table, so it must stay within that table's length.
		int value = 0;
		if(MonoSingleton<UserProfile>.inst.OwnerTechs.ContainsKey(planeName) && MonoSingleton<UserProfile>.inst.OwnerTechs[planeName].ContainsKey("AdvancedTransformationEngine")){
			value = MonoSingleton<UserProfile>.inst.OwnerTechs[planeName]["AdvancedTransformationEngine"];
		}else{
			value = 0;
		}
		// Boosted stat from the base value, the plane's own addition and the tech value at the
		// owned level.
		float rotateSpeed = Utils.GetAddProperty(po.rotateSpeed,	po.addRotateSpeed, 
																	DataManager.Techs["AdvancedTransformationEngine"].propertys[0].propertyValue[value]);		
		// Three layers: base, boosted scaled by durability, and full boosted, each divided by a
		// fixed maximum of 70 to become a bar fraction.
		agilityBar.Values = new float[3]{po.rotateSpeed/70f,rotateSpeed*percent/70f,rotateSpeed/70f};
		// Shows the total bonus as a percentage scaled by durability: a plane addition of 0.1 plus
		// tech 0.05 at percent 0.8 gives round(15 * 0.8) = 12, shown as "+12%"; a zero total shows
		// nothing.
		agilityValText.Text = (po.addRotateSpeed + DataManager.Techs["AdvancedTransformationEngine"].propertys[0].propertyValue[value])==0?string.Empty:"+" + Mathf.RoundToInt(((po.addRotateSpeed + DataManager.Techs["AdvancedTransformationEngine"].propertys[0].propertyValue[value]) * 100) * percent) + "%";
		
		// Same pattern for armor; value is reset to 0 when the tech isn't owned, so the previous
		// row's level never carries over.
		if(MonoSingleton<UserProfile>.inst.OwnerTechs.ContainsKey(planeName) && MonoSingleton<UserProfile>.inst.OwnerTechs[planeName].ContainsKey("ArmorTech")){
			value = MonoSingleton<UserProfile>.inst.OwnerTechs[planeName]["ArmorTech"];
		}else{
			value = 0;
		}
		float hp = Utils.GetAddProperty(po.hp,	po.addHp, 
												DataManager.Techs["ArmorTech"].propertys[0].propertyValue[value]);
		armorBar.Values = new float[3]{po.hp/400f,hp*percent/400f,hp/400f};
		armorValText.Text = (po.addHp+DataManager.Techs["ArmorTech"].propertys[0].propertyValue[value])==0?string.Empty:"+" + Mathf.RoundToInt(((po.addHp+DataManager.Techs["ArmorTech"].propertys[0].propertyValue[value])*100)*percent) + "%";
		
		if(MonoSingleton<UserProfile>.inst.OwnerTechs.ContainsKey(planeName) && MonoSingleton<UserProfile>.inst.OwnerTechs[planeName].ContainsKey("FracturingTech")){
			value = MonoSingleton<UserProfile>.inst.OwnerTechs[planeName]["FracturingTech"];
		}else{
			value = 0;
		}
		float cannonDamage = Utils.GetAddProperty(	po.cannonDamage,	po.addCannonDamage, 
													DataManager.Techs["FracturingTech"].propertys[0].propertyValue[value]);
		// The energy row is driven by cannon damage and FracturingTech, with 10 as the bar
		// maximum.
		energyBar.Values = new float[3]{po.cannonDamage/10f,cannonDamage*percent/10f,cannonDamage/10f};		
		energyValText.Text = (po.addCannonDamage+DataManager.Techs["FracturingTech"].propertys[0].propertyValue[value])==0?string.Empty:"+" + Mathf.RoundToInt(((po.addCannonDamage+DataManager.Techs["FracturingTech"].propertys[0].propertyValue[value])*100)*percent) + "%";
		
		if(MonoSingleton<UserProfile>.inst.OwnerTechs.ContainsKey(planeName) && MonoSingleton<UserProfile>.inst.OwnerTechs[planeName].ContainsKey("StabilityControlSystem")){
			value = MonoSingleton<UserProfile>.inst.OwnerTechs[planeName]["StabilityControlSystem"];
		}else{
			value = 0;
		}
		float missileDamage = Utils.GetAddProperty(	po.missileDamage,	po.addMissileDamage, 
													DataManager.Techs["StabilityControlSystem"].propertys[0].propertyValue[value]);
		// The damage row uses missile damage and StabilityControlSystem, with 80 as the bar
		// maximum.
		damageBar.Values = new float[3]{po.missileDamage/80f,missileDamage*percent/80f,missileDamage/80f};				
		damageValText.Text = (po.addMissileDamage+DataManager.Techs["StabilityControlSystem"].propertys[0].propertyValue[value])==0?string.Empty:"+" + Mathf.RoundToInt(((po.addMissileDamage+DataManager.Techs["StabilityControlSystem"].propertys[0].propertyValue[value])*100)*percent) + "%";
		
		// Crit has no tech: two layers, base and addition, each multiplied by 100 and divided by
		// 90.
		critBar.Values = new float[2]{po.x2Attack*100/90f,po.addX2Attack*100/90f};
		critValText.Text = po.addX2Attack==0?string.Empty: "+" +  Mathf.RoundToInt(po.addX2Attack*100) + "%";

		// The damage row is shown again at the end of every Init, even after an earlier
		// Hide(true).
		damageBar.Hide(false);
		damageText.Hide(false);
		damageValText.Hide(false);
	}
}
