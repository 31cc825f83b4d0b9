/*
 * Pairs a special-move command string with a float weight that defaults to zero.
 */
using UnityEngine;

public class AISpecialBehaviour {
	public string command;
	
	public float prop;
	
	public AISpecialBehaviour(string command) {
		this.command = command;
		this.prop = 0;
	}
	
	public AISpecialBehaviour(string command,float prop) {
		this.command = command;
		this.prop = prop;
	}
}
