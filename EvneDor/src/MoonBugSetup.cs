/*
 * Hooks a debug menu to the player. Once an object tagged Player appears, Update passes its
 * RMPlayer to StartIt, which registers MoonBug buttons and toggles. Their callbacks act on that
 * stored player or on static game flags. Callbacks that need the player do nothing while none is
 * held, but the psychic and module toggles write global settings at any time.
 */
using UnityEngine;

public class MoonBugSetup : SingletonMonoBehaviour<MoonBugSetup> 
{
	/// <summary>
	/// Stays null until StartIt runs, which is why each player callback checks it first.
	/// </summary>
	RMPlayer Miderel; //do whatever you want to do with miderel/the session here.

    public override void Awake()
    {
        base.Awake();
    }

	/// <summary>
	/// Registers the debug menu entries, and the speed buttons scale the original speed rather than
	/// the current one.
	/// </summary>
	public void StartIt (RMPlayer miderel) {
		Miderel = miderel;
		MoonBug.AddFunction(0, "x2 Speed", IncreaseSpeed);
		MoonBug.AddFunction(1, "x4 Speed", IncreaseSpeedMore);
		MoonBug.AddFunction(2, "x10 Speed", IncreaseSpeedEvenMore);
		MoonBug.AddFunction(3, "x1 Speed", ResetSpeed);
		MoonBug.AddFunction(-1, "Complete current maze", GameCore.Instance.CheatCompleteMaze);

		MoonBug.AddToggle(0, "Invulnerable", false, SetInvulnerable);
		MoonBug.AddToggle(1, "Untouchable", false, SetUntouchable);
		MoonBug.AddToggle(2, "Infinite Time", false, SetInfin);
		MoonBug.AddToggle(3, "Psychic Mode", false, SetPsychic);
        MoonBug.AddToggle(4, "Only use new modules", false, SetUseNew);
	}

	void Update()
	{
		// Retries every frame until a Player-tagged object exists.
		if(Miderel == null && GameObject.FindGameObjectWithTag("Player")) {
			// While Miderel holds a player this branch is skipped, so the menu is registered again
			// only if Miderel becomes null.
			StartIt(GameObject.FindGameObjectWithTag("Player").GetComponent<RMPlayer>());
		}
	}

	void IncreaseSpeed() {
		if(Miderel != null) {
			// For an original speed of 5 this sets 10, whatever the current speed is.
			Miderel.SetBaseSpeed(Miderel.GetOrigSpeed() * 2);
		}
	}

	void IncreaseSpeedMore() {
		if(Miderel != null) {
			Miderel.SetBaseSpeed(Miderel.GetOrigSpeed() * 4);
		}
	}

	void IncreaseSpeedEvenMore() {
		if(Miderel != null) {
			Miderel.SetBaseSpeed(Miderel.GetOrigSpeed() * 10);
		}
	}

	void ResetSpeed() {
		if(Miderel != null) {
			Miderel.ResetBaseSpeed();
		}
	}

	void SetInvulnerable(bool val) {
		if(Miderel != null) {
			Miderel.SetInvulnerable(val);
			// Transparency is 0.4 while on and 1 when off, so the state can be seen.
			Miderel.SetTransparency(val ? 0.4f : 1f);
		}
	}

	void SetUntouchable(bool val) {
		if(Miderel != null) {
			Miderel.SetUntouchable(val);
		}
	}

	void SetInfin(bool val) {
		if(Miderel != null) {
			Miderel.SetInfiniteTime(val);
		}
	}

	void SetPsychic(bool val) {
		MinigameManager.psychicMode = val;
	}

	void SetCursed(bool val) {
		GameSession.CHEAT_CURSED = val;
	}

	void SetBoostPad(bool val) {
		GameSession.CHEAT_BOOST_PAD = val;
	}	

    void SetUseNew(bool val)
    {
        // LevelInterpreter.GenerateCompositeLevel reads this flag, so the change applies only to
        // the next composite level it builds.
        GameCore.Instance.onlyUseNewModules = val;
    }
}
