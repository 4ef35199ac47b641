/*
 * Runs the death cutscene flow and adds a few small scene helpers. DeathController.Play hides the
 * gameplay UI, picks or lazily loads the DeathGroup prefab for the obstacle type, shows its
 * terrain background and enables the death camera. DeathAnim's hook methods play sounds and
 * voices, toggle the three knocker objects, and report back through DeathAnimationEnd and
 * KnockingOver. DeathTapToSkip forwards taps to TapSkip, and whichever path finishes first runs
 * the stored callback once and clears it. DPoint is a four-way flag set indexed clockwise from up,
 * and Decoration eases a sprite's colour in from grey.
 */
using System;
using UnityEngine;




    /// <summary>
    /// Four direction flags stored as separate bools; the int indexer maps 0 to up, 1 to right, 2
    /// to down and 3 to left, matching the Direction enum order so casts line up.
    /// </summary>
    [System.Serializable]
    public struct DPoint
    {

        private bool p_up;
        private bool p_right;
        private bool p_down;
        private bool p_left;

        public bool up { get { return this.p_up; } set { this.p_up = value; } }
        public bool down { get { return this.p_down; } set { this.p_down = value; } }
        public bool left { get { return this.p_left; } set { this.p_left = value; } }
        public bool right { get { return this.p_right; } set { this.p_right = value; } }


        /// <summary>
        /// Casting Direction to int reuses the int indexer, so Direction.NONE (4) throws
        /// IndexOutOfRangeException like any other out-of-range index.
        /// </summary>
        public bool this[Direction lDirection]
        {
            get { return this[(int)lDirection]; }
            set { this[(int)lDirection] = value; }
        }
        public bool this[int lIndex]
        {
            get
            {
                if (lIndex == 0) return this.p_up;
                if (lIndex == 1) return this.p_right;
                if (lIndex == 2) return this.p_down;
                if (lIndex == 3) return this.p_left;
                throw new IndexOutOfRangeException();
            }
            set
            {
                if (lIndex == 0) this.p_up = value;
                else if (lIndex == 1) this.p_right = value;
                else if (lIndex == 2) this.p_down = value;
                else if (lIndex == 3) this.p_left = value;
                else throw new IndexOutOfRangeException();
            }
        }

        /// <summary>
        /// True only when all four flags are false; a default-constructed DPoint is none.
        /// </summary>
        public bool none
        {
            get { return (!p_up && !p_down && !p_left && !p_right); }
        }
        /// <summary>
        /// Setting all writes the same value to every flag, so all = false clears the point.
        /// </summary>
        public bool all
        {
            get { return (p_up && p_down && p_left && p_right); }
            set
            {
                p_up = value;
                p_down = value;
                p_left = value;
                p_right = value;
            }
        }

        /// <summary>
        /// Builds a rotated copy in which new slot i takes old slot (i + shift) % 4. With lUp =
        /// RIGHT (shift 1), the new up is the old right and the new left is the old up; NONE gives
        /// shift 4 and so an unchanged copy. The struct is returned by value, so this instance is
        /// not modified.
        /// </summary>
        public DPoint RotateToFace(Direction lUp)
        {
            DPoint ret = new DPoint();
            int lShift = (int)lUp;

            for (int i = 0; i < 4; i++)
            {
                ret[i] = this[(i + lShift) % 4];
            }
            return ret;
        }
        /// <summary>
        /// Counts the set flags, giving 0 to 4.
        /// </summary>
        public int count
        {
            get
            {
                int lRet = 0;
                if (up) lRet++;
                if (down) lRet++;
                if (left) lRet++;
                if (right) lRet++;
                return lRet;
            }
        }

        /// <summary>
        /// Declared in clockwise order so (int) casts match the DPoint indexer; NONE has no slot
        /// there.
        /// </summary>
        public enum Direction
        {
            UP,
            RIGHT,
            DOWN,
            LEFT,
            NONE,
        }
    }







    /// <summary>
    /// Hook methods for the death animation: each plays a named sound or voice, toggles a knocker
    /// on DeathController, or reports the end of the sequence.
    /// </summary>
    public class DeathAnim : MonoBehaviour
    {
		/// <summary>
		/// Restarts the Default state on layer 0 from normalized time 0, so a reused death group
		/// replays its animation from the start each time it is activated.
		/// </summary>
		void OnEnable(){
			GetComponent<Animator>().Play("Default", 0, 0);
			
		}
		
		/// <summary>
		/// Hides this object first, then hands control to DeathController.DeathAnimationEnd, which
		/// either runs the callback, replays a Scylla death in minigames, or shows Knocker1.
		/// </summary>
		public void DeathEnd(){
			gameObject.SetActive(false);
			SingletonMonoBehaviour<DeathController>.Instance.DeathAnimationEnd();
		}
		
		// Knockers
		public void ShowKnocker(){
			// Knocker toggles write the controller's public fields directly; Play resets all three
			// to hidden at the start of each scene.
			SingletonMonoBehaviour<DeathController>.Instance.Knocker1.SetActive(true);
		}
		
		public void ShowKnocker2(){
			SingletonMonoBehaviour<DeathController>.Instance.Knocker2.SetActive(true);
		}
		
		public void HideKnocker1(){
			SingletonMonoBehaviour<DeathController>.Instance.Knocker1.SetActive(false);
		}
		
		public void HideKnocker2(){
			SingletonMonoBehaviour<DeathController>.Instance.Knocker2.SetActive(false);
		}
		
		/// <summary>
		/// Shows the third knocker, then finishes the scene through KnockingOver, which runs and
		/// clears the pending callback.
		/// </summary>
		public void Hide() {
			SingletonMonoBehaviour<DeathController>.Instance.Knocker3.SetActive(true);
			SingletonMonoBehaviour<DeathController>.Instance.KnockingOver();
		}

    // SOUNDS
		public void ChasmFallSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("FallIntoChasm", false);
		}
		
		public void KrokoHitSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("HitDonKroko", false);
		}
		
		public void CartHitSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("HitMineWagon", false);
		}
		
		public void StalagmiteHitSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("HitStalagamite", false);
		}
		
		public void NailsSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("Nails", false);
		}
		
		public void ScyllaLaughSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("ScyllaLaugh", false);
		}
		
		public void SwordSwipeSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("Sword_Swipe01", false);
		}
		
		public void SpiderSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("Spider", false);
		}

		public void FootstepsSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("Run1", false);
		}
		
		public void MiderelLandSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("MiderelLand", false);
		}
		
		public void ScyllaScreech() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("ScyllaDie", false);
		}
		
		public void CartRoll() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("MineWagonRolling", false);
		}
		
		public void Explosion() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("DynamiteExplode", false);
		}
		
		public void ShakeSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("CaveShake", false);
		}
		
		public void RockFallSound() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("RockHitsGround", false);
		}
		
		// MIDEREL VOICES
		public void MiderelAttackedVoice() {
			// Voices go through PlayVoice with the user's current language, unlike the plain sound
			// effects above.
			SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice("410-06", SingletonMonoBehaviour<User>.Instance.currentLang());
		}
		
		public void MiderelGrumbleVoice() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice("410-07", SingletonMonoBehaviour<User>.Instance.currentLang());
		}
		
		public void MiderelKnocks() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("MiderelKnocks", false);
		}

		public void MiderelFall() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("MenuSwitch", false);
		}
		
		/// <summary>
		/// Speaks at most once per Play, because reading canSpeak clears the flag; when allowed,
		/// Random.Range(0, 2) returns 0 or 1, giving an even choice between the two lines.
		/// </summary>
		public void MiderelBackChat() {
			if(!SingletonMonoBehaviour<DeathController>.Instance.canSpeak){
				return;
			}
			if(UnityEngine.Random.Range(0, 2)==0){
				MiderelLookOutVoice();
			}else{
				MiderelAnyoneHome();
			}
		}
		
		public void MiderelLookOutVoice() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice("411-26", SingletonMonoBehaviour<User>.Instance.currentLang());
		}
		
		public void MiderelAnyoneHome() {
			SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice("410-39", SingletonMonoBehaviour<User>.Instance.currentLang());
		}
    }






    /// <summary>
    /// Runs one death cutscene at a time and holds the callback that returns control to the game.
    /// </summary>
    public class DeathController : SingletonMonoBehaviour<DeathController>
    {
    public delegate void DeathSceneDoneCallback();


    /// <summary>
    /// Prebuilt groups assigned in the inspector; any left null is loaded from Resources on first
    /// use in Play and kept in the same field.
    /// </summary>
    [SerializeField]
    private Camera p_DeathCamera = null;
    [SerializeField]
    private DeathGroup p_DeathByKroko = null;
    [SerializeField]
    private DeathGroup p_DeathByScylla = null;
    [SerializeField]
    private DeathGroup p_DeathByChasm = null;
    [SerializeField]
    private DeathGroup p_DeathByExplosion = null;
    [SerializeField]
    private DeathGroup p_DeathByStalagmite = null;
    [SerializeField]
    private DeathGroup p_DeathByTrain = null;
    [SerializeField]
    private DeathGroup p_DeathByRock = null;
    [SerializeField]
    private DeathGroup p_DeathBySpider = null;
    [SerializeField]
    private DeathGroup p_DeathByKrokoMinigame = null;
    [SerializeField]
    private DeathGroup p_DeathBySpiderMinigame = null;
    /// <summary>
    /// Knocker objects driven by DeathAnim and DeathAnimationEnd; Play hides all three before each
    /// scene.
    /// </summary>
    public GameObject Knocker1;
    public GameObject Knocker2;
    public GameObject Knocker3;
    /// <summary>
    /// Stored by Play so DeathAnimationEnd can replay a scene with the same terrain and callback.
    /// </summary>
    private bool p_MiniGame;
    private DeathGroup p_DeathGroup = null;
    private GameSession.Terrain p_Terrain;
    private Obstacle.ObstacleType p_DeathType;
    /// <summary>
    /// Pending callback; p_TriggerCallback invokes it and then sets it to null.
    /// </summary>
    private DeathSceneDoneCallback p_Callback = null;
    /// <summary>
    /// False until the white fade-in finishes, so taps during the fade are ignored.
    /// </summary>
    private bool p_CanSkip;
    private bool p_CanSpeak;
    /// <summary>
    /// Read-once flag: returns the current value and resets it to false, so only the first reader
    /// after Play gets true.
    /// </summary>
    public bool canSpeak{
    get{
    	bool talk = p_CanSpeak;
    	p_CanSpeak = false;
    	return talk;
    }
    }

    /// <summary>
    /// Forwards to the singleton base Awake, which this declaration would otherwise hide.
    /// </summary>
    private void Awake()
    {
       base.Awake();
    }

    /// <summary>
    /// Starts a death scene: clears sounds, music, HUD and menu panels, hides every group and
    /// knocker so only the selected one shows, then activates the chosen group, its background and
    /// the death camera.
    /// </summary>
    public void Play(GameSession.Terrain lTerrain, Obstacle.ObstacleType lDeathType, int lLives, bool lMiniGame, DeathSceneDoneCallback lCallback)
    {
    	// Re-armed for each scene so MiderelBackChat can speak once.
    	p_CanSpeak = true;
                    SingletonMonoBehaviour<MenuClickBlocker>.Instance.enabled = true;
                    p_CanSkip = false;
                    // The fade completes later; until its delegate runs, MenuClickBlocker stays
                    // enabled and TapSkip does nothing.
                    SingletonMonoBehaviour<BelroVel.MenuController>.Instance.FadeInWhiteFast(
                        new EventDelegate(() => {
                            SingletonMonoBehaviour<MenuClickBlocker>.Instance.enabled = false;
                            p_CanSkip = true;
                        })
                    );

                    SingletonMonoBehaviour<AudioManager>.Instance.CutSounds();
                    SingletonMonoBehaviour<AudioManager>.Instance.CutMusic();
                    SingletonMonoBehaviour<HUD>.Instance.Hide();
                    SingletonMonoBehaviour<BelroVel.MenuController>.Instance.ClearPanels(true);

                    // The null checks are needed because groups not yet loaded from Resources have
                    // no object to hide.
                    if (p_DeathByKroko != null) p_DeathByKroko.gameObject.SetActive(false);
                    if (p_DeathByScylla != null) p_DeathByScylla.gameObject.SetActive(false);
                    if (p_DeathByChasm != null) p_DeathByChasm.gameObject.SetActive(false);
                    if (p_DeathByExplosion != null) p_DeathByExplosion.gameObject.SetActive(false);
                    if (p_DeathByStalagmite != null) p_DeathByStalagmite.gameObject.SetActive(false);
                    if (p_DeathByTrain != null) p_DeathByTrain.gameObject.SetActive(false);
                    if (p_DeathByRock != null) p_DeathByRock.gameObject.SetActive(false);
                    if (p_DeathBySpider != null) p_DeathBySpider.gameObject.SetActive(false);
                    if (p_DeathByKrokoMinigame != null) p_DeathByKrokoMinigame.gameObject.SetActive(false);
                    if (p_DeathBySpiderMinigame != null) p_DeathBySpiderMinigame.gameObject.SetActive(false);
    				 if (Knocker1 != null) Knocker1.SetActive(false);
    				 if (Knocker2 != null) Knocker2.SetActive(false);
    				 if (Knocker3 != null) Knocker3.SetActive(false);

                    p_DeathGroup = null;


                    // Several obstacle types share a scene; for example, DarkCrystal and
                    // SkyllaSpell use the Scylla group and Fissure uses the chasm group. A loaded
                    // group is cached in its field and reused by later calls.
                    switch (lDeathType)
                    {
                        case Obstacle.ObstacleType.Kroko:
                            if (p_DeathByKroko == null) p_DeathByKroko = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathByKroko;
                            break;

                        case Obstacle.ObstacleType.Scylla:
                        case Obstacle.ObstacleType.DarkCrystal:
                        case Obstacle.ObstacleType.SkyllaSpell:
                            if (p_DeathByScylla == null) p_DeathByScylla = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathByScylla;
                            break;

                        case Obstacle.ObstacleType.Chasm:
                        case Obstacle.ObstacleType.Fissure:
                            if (p_DeathByChasm == null) p_DeathByChasm = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathByChasm;
                            break;

                        case Obstacle.ObstacleType.Dynamite:
                            if (p_DeathByExplosion == null) p_DeathByExplosion = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathByExplosion;
                            break;

                        case Obstacle.ObstacleType.Stalagmite:
                        case Obstacle.ObstacleType.Stalactite:
                            if (p_DeathByStalagmite == null) p_DeathByStalagmite = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathByStalagmite;
                            break;

                        case Obstacle.ObstacleType.Cart:
                            if (p_DeathByTrain == null) p_DeathByTrain = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathByTrain;
                            break;

                        case Obstacle.ObstacleType.Rocks:
                            if (p_DeathByRock == null) p_DeathByRock = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathByRock;
                            break;
                        case Obstacle.ObstacleType.Spider:
                        case Obstacle.ObstacleType.WebSmall:
                        case Obstacle.ObstacleType.WebLarge:

                            if (p_DeathBySpider == null) p_DeathBySpider = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathBySpider;
                            break;

                        case Obstacle.ObstacleType.KrokoMinigame:

                            if (p_DeathByKrokoMinigame == null) p_DeathByKrokoMinigame = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathByKrokoMinigame;
                            break;

                        case Obstacle.ObstacleType.SpiderMinigame:

                            if (p_DeathBySpiderMinigame == null) p_DeathBySpiderMinigame = InstantiateDeathGroup(lDeathType);
                            p_DeathGroup = p_DeathBySpiderMinigame;
                            break;
                    }
                    // Exactly one background is enabled when the terrain is Cave, Ice, Stone or
                    // Lava; any other terrain leaves all four off.
                    p_DeathGroup.MineBG.SetActive(lTerrain == GameSession.Terrain.Cave);
                    p_DeathGroup.IceBG.SetActive(lTerrain == GameSession.Terrain.Ice);
                    p_DeathGroup.CastleBG.SetActive(lTerrain == GameSession.Terrain.Stone);
                    p_DeathGroup.LavaBG.SetActive(lTerrain == GameSession.Terrain.Lava);

                    // The group and its Anim child are activated after the backgrounds are set;
                    // activating Anim runs OnEnable on any DeathAnim attached to it, restarting
                    // the animation.
                    p_DeathGroup.gameObject.SetActive(true);
                    p_DeathGroup.Anim.SetActive(true);


                    // Saved after selection so DeathAnimationEnd and TapSkip see this scene's
                    // mode, terrain, type and callback.
                    p_MiniGame = lMiniGame;
                    p_Terrain = lTerrain;
                    p_DeathType = lDeathType;
                    p_Callback = lCallback;

                    p_DeathCamera.gameObject.SetActive(true);

    }

    /// <summary>
    /// Loads the prefab named for the obstacle type from a Resources folder and clones it, using
    /// the same case groups as Play. Returns null for types with no case.
    /// </summary>
    public DeathGroup InstantiateDeathGroup(Obstacle.ObstacleType lDeathType)
    {
        DeathGroup lRetVal = null;

        switch (lDeathType)
        {
            case Obstacle.ObstacleType.Kroko:
                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieByDonKroko", typeof(DeathGroup)));
                break;

            case Obstacle.ObstacleType.Scylla:
            case Obstacle.ObstacleType.DarkCrystal:
            case Obstacle.ObstacleType.SkyllaSpell:
                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieByScylla", typeof(DeathGroup)));
                break;

            case Obstacle.ObstacleType.Chasm:
            case Obstacle.ObstacleType.Fissure:
                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieByChasm", typeof(DeathGroup)));
                break;

            case Obstacle.ObstacleType.Dynamite:
                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieByDynomite", typeof(DeathGroup)));
                break;

            case Obstacle.ObstacleType.Stalagmite:
            case Obstacle.ObstacleType.Stalactite:
                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieByStalagmite", typeof(DeathGroup)));
                break;

            case Obstacle.ObstacleType.Cart:
                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieByTrain", typeof(DeathGroup)));
                break;

            case Obstacle.ObstacleType.Rocks:
                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieByRockToHead", typeof(DeathGroup)));
                break;

            case Obstacle.ObstacleType.Spider:
            case Obstacle.ObstacleType.WebSmall:
            case Obstacle.ObstacleType.WebLarge:

                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieBySpider", typeof(DeathGroup)));
                break;

            case Obstacle.ObstacleType.KrokoMinigame:

                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieByDonKrokoMinigame", typeof(DeathGroup)));
                break;

            case Obstacle.ObstacleType.SpiderMinigame:

                lRetVal = (DeathGroup)GameObject.Instantiate(Resources.Load("DieBySpiderMinigame", typeof(DeathGroup)));
                break;

        }

        return lRetVal;
    }

    /// <summary>
    /// Skipping works only outside minigames and after the fade-in. It hides the animation and the
    /// first two knockers, cuts sounds and runs the callback, which is then cleared so a later
    /// DeathAnimationEnd will not show Knocker1.
    /// </summary>
    public void TapSkip()
    {
        if (!p_MiniGame && p_CanSkip)
        {
            p_DeathGroup.Anim.SetActive(false);
            Knocker1.SetActive(false);
            Knocker2.SetActive(false);
            SingletonMonoBehaviour<AudioManager>.Instance.CutSounds();
			p_TriggerCallback();
        }
    }

    /// <summary>
    /// Only hides the death camera; the active group stays as it is until the next Play hides it.
    /// </summary>
    public void EndDeathScene()
    {
        p_DeathCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// In a minigame, a non-Scylla death is followed by a Scylla death scene with the same terrain
    /// and callback, and the callback runs only when that Scylla scene ends, e.g. KrokoMinigame,
    /// then Scylla, then the callback. Outside minigames, Knocker1 appears only if the callback is
    /// still pending, meaning the scene was not skipped.
    /// </summary>
    public void DeathAnimationEnd()
    {
        if (p_MiniGame)
        {
            if (p_DeathType == Obstacle.ObstacleType.Scylla)
            {
                p_TriggerCallback();
            }
            else
            {
                Play(p_Terrain, Obstacle.ObstacleType.Scylla, 0, true,
                    p_Callback
                );
            }
        }else if (p_Callback != null){
			Knocker1.SetActive(true);
		}
    }

    /// <summary>
    /// Final step of the knocker sequence, reached from DeathAnim.Hide.
    /// </summary>
    public void KnockingOver()
    {
    	p_TriggerCallback();
    }
         /// <summary>
         /// Clears the field after the call, so repeated skips or end events cannot run the same
         /// callback twice.
         /// </summary>
         void p_TriggerCallback(){
        	if (p_Callback != null) {
                    p_Callback();
                    p_Callback = null;
                }
	}
    }






    /// <summary>
    /// References to one death scene's four terrain backgrounds and its animation root, which Play
    /// toggles.
    /// </summary>
    public class DeathGroup : MonoBehaviour
    {
        public GameObject MineBG;
        public GameObject CastleBG;
        public GameObject IceBG;
        public GameObject LavaBG;
        public GameObject Anim;
    }






    /// <summary>
    /// Touch count is checked every frame, so a held finger keeps calling TapSkip, while the mouse
    /// button and Escape fire only on the press frame; TapSkip ignores calls until skipping is
    /// allowed.
    /// </summary>
    public class DeathTapToSkip : MonoBehaviour
    {
        void Update()
        {
        if (Input.touches.Length >= 1 ||
                Input.GetMouseButtonDown(0) || 
                Input.GetKeyDown(KeyCode.Escape))
            {
                SingletonMonoBehaviour<DeathController>.Instance.TapSkip();
            }
        }
    }






    /// <summary>
    /// Sprite decoration that can fade its colour in from grey after Restart.
    /// </summary>
    public class Decoration : MonoBehaviour
	{
		public float customY;
		public float customX;
		public bool rightFacing = false;
		public bool fadeIn = true;
		public SpriteRenderer childRenderer;
		/// <summary>
		/// Assigned only when Restart fades, and Update reads it only while _colNotSet is true.
		/// </summary>
		protected SpriteRenderer _thisSpriteRenderer;
		private Color _origCol;
		private bool _colNotSet = false;
		private float _time = 0;



		/// <summary>
		/// Fading starts at a 0.4 grey and eases each channel back to the colour the sprite had at
		/// restart; alpha keeps the sprite's own value during the fade.
		/// </summary>
		public void Restart(){
			
			if (fadeIn) {
				// The renderer is fetched here, not in Awake, so Restart must run before Update
				// can fade.
				_thisSpriteRenderer = GetComponent<SpriteRenderer>();
				_origCol = _thisSpriteRenderer.color;
				_thisSpriteRenderer.color = new Color(0.4f, 0.4f, 0.4f, _origCol.a);
				_colNotSet = true;
				_time = 0;
			} else {
				_colNotSet = false;
        }
    }
		/// <summary>
		/// SmoothStep clamps its time argument to 0 to 1, so after one second each channel equals
		/// the original and the equality check ends the fade; at _time 0.5 a channel going from 0.4
		/// to 1.0 sits at 0.7. Subclasses overriding Update need base.Update() to keep fading.
		/// </summary>
		protected virtual void Update(){
			if (_colNotSet) {
				_time += Time.deltaTime;
				_thisSpriteRenderer.color = new Color(
					Mathf.SmoothStep(0.4f, _origCol.r, _time),
					Mathf.SmoothStep(0.4f, _origCol.g, _time), 
					Mathf.SmoothStep(0.4f, _origCol.b, _time),
					_origCol.a);
				if (_thisSpriteRenderer.color == _origCol) {
					_colNotSet = false;
				}
			}

		}
	}
