/*
 * Holds four integer insets that are compared by value: Equals requires all four fields to match,
 * and both operators delegate to Equals.
 */
using UnityEngine;

[System.Serializable]
public class UniWebViewEdgeInsets{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop,int aLeft,int aBottom,int aRight){
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}

	/// <summary>
	/// Hashes the sum, so insets (1,2,3,4) and (4,3,2,1) share a hash but are unequal; equal insets
	/// always have equal sums.
	/// </summary>
	public override int GetHashCode()
	{
		//you can do anything for combining these four poroperties
		return (top + left + bottom + right).GetHashCode();
	}

	public override bool Equals(System.Object obj)
	{
		if (obj == null || !(this.GetType().Equals(obj.GetType())))
		{
			return false;
		}
		UniWebViewEdgeInsets inset=(UniWebViewEdgeInsets)obj;
		return (top == inset.top) && (left == inset.left) && (bottom == inset.bottom) && (right == inset.right);
	}
	public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
	{
		return inset1.Equals(inset2);
	}

	public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2)
	{
		return !inset1.Equals(inset2);
	}
}
