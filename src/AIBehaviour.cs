/*
 * Describes one AI manoeuvre step as a command string, a duration, a float weight and an optional
 * direction. A directional step can be cloned into a plain one.
 */
using UnityEngine;

public class AIBehaviour {
	public float time;
	public string command;
	public float prop;
	public string direction;
	
	public AIBehaviour() {
		command = string.Empty;
		time = 1f;
		prop = 1f;
	}
	
	public AIBehaviour(string command,float time) {
		this.command = command;
		this.time = time;
	}
	
	public AIBehaviour(string command,float prop,float time) {
		this.command = command;
		this.prop = prop;
		this.time = time;
	}
	
	public AIBehaviour(string direction,string command,float prop,float time) {
		this.command = command;
		this.time = time;
		this.prop = prop;
		this.direction = direction;
	}
	
	/// <summary>
	/// The copy never gets a direction, and a directional source has its weight doubled. For
	/// example, prop 0.3 with direction "left" gives a clone with prop 0.6, while the same step
	/// with a null direction keeps 0.3.
	/// </summary>
	public AIBehaviour cloneDirectionBehaviour() {
		AIBehaviour behaviour = new AIBehaviour();
		behaviour.command = this.command;
		behaviour.time = this.time;
		
		if(direction != null) {
			behaviour.prop = this.prop * 2;
		} else {
			behaviour.prop = this.prop;	
		}
		return behaviour;
	}
}
