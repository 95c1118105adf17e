/*
 * Implements the ILife steps, each writing only its own label to Common.Log.
 */
using UnityEngine;

public class ExLife : HJ, ILife
{
	/// <summary>
	/// Birth alone is virtual, so subclasses can override it.
	/// </summary>
	public virtual void Birth()
	{
		Common.Log("ExLife:Birth()");
	}
	
	public void Grow()
	{
		Common.Log("ExLife:Grow");
	}
	
	public void Die()
	{
		Common.Log("ExLife:Die");
	}
}
