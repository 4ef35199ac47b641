/*
 * A singleton that owns a fixed list of observers and hands each GameEvent to all of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObserverManager : SingletonMonoBehaviour<ObserverManager>
{
	private List<Observer> _observers;

	public override void Awake()
	{
		base.Awake();

		// The list exists only after Awake. Notify calls the observers synchronously in this
		// order: challenge, achievements, score, stats.
		_observers = new List<Observer>();
		_observers.Add(new ChallengeObserver());
		_observers.Add(new AchievementsObserver());
		_observers.Add(new ScoreObserver());
		_observers.Add(new StatsObserver()); // stats metrics
	}


	public void Notify(GameEvent gameEvent)
	{
		for(int i=0;i<_observers.Count;i++)
		{
			_observers[i].onNotify(gameEvent);
		}
	}
}
