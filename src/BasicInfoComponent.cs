using UnityEngine;

/// <summary>
/// The Hero's totals, read when the round ends.
/// </summary>
public class BasicInfoComponent : MonoBehaviour
{
	public int mLife, mTotalCake, mTotalCoin, mcomboStreak;
	
	public void AddCoin(int coin)
	{
		mTotalCoin += coin;
	}
}
