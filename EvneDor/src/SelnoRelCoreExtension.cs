/*
 * Extension checks that a store item has exactly one cost or reward. The generic forms also
 * require that single entry to be of type T, and null arrays give false.
 */
using EvneDor.Store.Core;

public static class SelnoRelCoreExtension 
{
	public static bool CheckMonoCost (this StoreItem item)
	{
		return item.Costs != null && item.Costs.Length == 1;
	}
	
	public static bool CheckMonoCost<T> (this StoreItem item) where T : class
	{
		return item.CheckMonoCost() && item.Costs[0] is T;
	}
	
	public static bool CheckMonoReward (this StoreItem item)
	{
		return item.Rewards != null && item.Rewards.Length == 1;
	}
	
	public static bool CheckMonoReward<T> (this StoreItem item) where T : class
	{
		return item.CheckMonoReward() && item.Rewards[0] is T;
	}
}
