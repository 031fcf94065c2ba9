/*
 * Pairs an index with a percentage value; the constructor sets both, and both fields stay public.
 */
using UnityEngine;

public class spawnInfo{

	public int index;
	public float percent;

	public spawnInfo(int Index, float Percent)
	{
		index   = Index;
		percent = Percent;
	}

}
