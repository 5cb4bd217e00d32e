/*
 * Reports whether a GameObject counts as alive. In stores the result, and the Alive and Dead
 * properties read it afterward.
 */
using UnityEngine;

[NodeCopyright("Copyright 2012 by Sample Games")]
[NodeHelp("http://uscript.net/manual/node_delay.html")]
[NodePath("Actions/GameObjects")]
[NodeDescription("Delays execution of a script but can also fire off an immediate response.\n \nDuration: Amount of time (in seconds) to delay.")]
[FriendlyNameAttribute("Check GameObject Alive State")]
[NodeToolTip("Delays execution of a script.")]
[NodeAuthor("Sample Games", "http://www.games.example")]
public class uScriptAct_GameObjectAlive : uScriptLogic
{
	/// <summary>
	/// Starts true, so Alive reads true before In is first called.
	/// </summary>
	private bool alive = true;
	
	public uScriptAct_GameObjectAlive()
	{
	}
	
	public bool Alive
	{
		get
		{
			return this.alive;
		}
	}
	
	public bool Dead
	{
		get
		{
			return !this.alive;
		}
	}

	public void In(GameObject gameObject)
	{
		if (gameObject == null)
		{
			alive = false;
			return;
		}
		FightBase fb = gameObject.GetComponent<FightBase>();
		// Without a FightBase component, the previous alive value is kept.
		if (fb != null)
		{
			int hp = fb.CurrentHP;
			// Zero or negative HP counts as dead: HP 0 gives Dead true, HP 1 gives Alive true.
			if (hp <= 0)
			{
				alive = false;
			}
			else
			{
				alive = true;
			}
		}
	}
}
