/*
 * Looks up a named transform under a root GameObject and returns its world position. A flag
 * records whether the lookup succeeded, and Success and Failed report it.
 */
using UnityEngine;
using Assets.Core.Helper;

[NodeHelp("http://uscript.net/manual/node_delay.html")]
[NodeToolTip("Delays execution of a script.")]
[NodeDescription("Delays execution of a script but can also fire off an immediate response.\n \nDuration: Amount of time (in seconds) to delay.")]
[NodePath("Actions/GameObjects")]
[FriendlyNameAttribute("get child GameObject position by name recursively")]
[NodeAuthor("Sample Games", "http://www.games.example")]
[NodeCopyright("Copyright 2012 by Sample Games")]
public class uScriptAct_GetChildRecursively : uScriptLogic
{
	private bool succss;

	public uScriptAct_GetChildRecursively()
	{
	}

	public Vector3 In(GameObject root, string name)
	{
		// Reset on each call, so Success reflects only the latest lookup.
		succss = false;
		// Stays zero when nothing is found, so check Failed to tell this apart from a real origin
		// position.
		Vector3 pos = new Vector3();
		FightBase fb = root.GetComponent<FightBase>();
		AnimationEventHandler anim = null;
		if(fb != null)
			anim = fb.getAnimationEventHandler ();
		Transform t = null;
		// When a handler exists, only its bind points are searched; the recursive search is
		// skipped even if none matches.
		if (anim != null)
			t = anim.getBindPointbyName (name);
		else
			t = DRAVEVANHelper.GetChildRecursively(root, name);
		if (t != null)
		{
			succss = true;
			pos = t.position;
		}
		return pos;
	}

	public bool Success
	{
		get
		{
			return this.succss;
		}
	}

	public bool Failed
	{
		get
		{
			return !this.succss;
		}
	}
}
