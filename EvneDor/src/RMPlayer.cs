/*
 * Controls the runner character in a lane-based game. Each frame, Update eases the player between
 * lanes, plays the jump arc, counts down power-ups and makes them flash before they end, fades the
 * darkness overlay, runs an idle head turn and raises run speed over time. Trigger contacts apply
 * item pickups or, for hazards, cost a life, which leads through DeathController to a resume, a
 * save-me offer or the results screen. In maze sessions StopMovement parks the player at a
 * junction, and the movement methods then choose an exit instead of a lane. InitialiseMiderel must
 * run for each session, because Awake leaves the state Inactive and several timers are static and
 * carry over.
 */
using UnityEngine;
using System.Collections;

public class RMPlayer : MonoBehaviour {
/// <summary>
/// Static, so its value outlives this instance and a session. It is cleared only when
/// InitialiseMiderel runs with reset set.
/// </summary>
private static float _powerupTimer = 0;
#region State Functions
/// <summary>
/// Freezes or resumes the character's visuals and sets both pause flags; Update skips all its work
/// while _playerPause is set. StartPlayback puts each Animator into playback mode so it stops
/// advancing, and StopPlayback returns it to live animation.
/// </summary>
public void SetPaused(bool paused){
_playerPause = paused;
// pause gameplay timers if we're paused
_pauseTimers = (paused);

if(!_playerPause){
// miderel in normal mode
_miderelAnimator.StopPlayback();
headlessBodyAnimator.StopPlayback();
headAnimator.StopPlayback();
shadow.shadowAnimator.StopPlayback();
// At a maze junction the dust stays paused, since the player is standing in the wait pose; it
// resumes when an exit is chosen.
if(!_waitingToMove){
footDustSystem.Resume();
// The speed-up trail comes back with play, but only when the speed-up is active.
if(_isFast){
// ultra miderel in normal mode
_ShowTrailMiderel();
}
}
}
else{
// paused
_miderelAnimator.StartPlayback();
headlessBodyAnimator.StartPlayback();
headAnimator.StartPlayback();
shadow.shadowAnimator.StartPlayback();
footDustSystem.Pause();
// The trail is hidden on every pause. On unpause it returns only through _ShowTrailMiderel, which
// also re-runs its Init.
trailMiderel.gameObject.SetActive(false);

}
}

/* inits this session's miderel */
public void InitialiseMiderel(GameSession currentSession, int nlives, bool timed, bool reset){
// The camera is found by its tag once and cached; ResetToMiddleLane below needs it.
if(_gameCam == null){
_gameCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameCam>();
}
// The session must be stored before SetDarkness, which reads its session type.
_currentSession = currentSession;
_boosted = false;
currentSpeedUp = 1f;
_timePassed = 0f;
lives = nlives;
SingletonMonoBehaviour<HUD>.Instance.lives = lives;
// The map icon shows for maze sessions only outside darkness. SetDarkness hides it again for any
// darkness level above 0.
if(_currentSession.sessionType == GameSession.SessionType.Maze && !_inDarkness){
SingletonMonoBehaviour<HUD>.Instance.map = true;
}
// if user's inventory has potion, show it
SingletonMonoBehaviour<HUD>.Instance.potion = SingletonMonoBehaviour<User>.Instance.superInvincible;
_timedSession = timed;
_waitingToMove = false;
_currentState = PlayerState.Running;
_miderelAnimator.SetBool("OnGround", true);
trailMiderel.ChangeAnimState("OnGround", true);
if(headlessBody.activeInHierarchy){
headlessBodyAnimator.SetBool("OnGround", true);
}
_miderelAnimator.SetBool("SidewaysRun", false);
ShowWaitAnim(false);
shadow.SetVisible(true);
if(_currentSession.sessionType == GameSession.SessionType.Maze){
// Maze sessions use a slower fixed speed and take it as the original too, so ResetBaseSpeed
// returns to it. Other sessions keep the speed set in Awake.
_origSpeed = _baseSpeed = runSpeed = 2.33325f;
}
_currentState = PlayerState.Running;
_hasSkates = SingletonMonoBehaviour<User>.Instance.iceSkates;


// A speed-up still running from before keeps its doubled multiplier, because _isFast and the
// static timer carry over unless reset is set.
if(_isFast){
currentSpeedUp = SPEEDUP_MULTIPLIER;
}
// With reset, every power-up timer, the speed ramp position and darkness go back to their start
// values. A _speedIncrCountdown of 0 makes the first Update apply the first speed step at once.
if(reset){
_powerupTimer = 0f;
_lightningTimer = 0f;
_superInvincibleTimer = 0f;
_speedUpTimer = 0f;
_speedIncrIndex = 0;
_speedIncrCountdown = 0f;
SetDarkness(0);
KillPowerups();
ResetBaseSpeed();
}
_usedSaveMe = false;

ResetToMiddleLane();
sideHat.SetActive(false);
_waitingOnJump = false;
// A junction stop stored by PrepareStopMovement is applied now, putting the player into the wait
// pose with the stored exits; otherwise the run starts straight away with dust.
if(_prepareStop){
StopMovement(_availableDir, _currentDir);
}else{
footDustSystem.Resume();
}
_prepareStop = false;
_pauseTimers = false;
}
#endregion

#region Unity Functions

/// <summary>
/// Sets defaults before any session. The state is Inactive, so Update does nothing until
/// InitialiseMiderel runs. The renderer colour saved here is the base for every later transparency
/// change.
/// </summary>
void Awake () {
_currentState = PlayerState.Inactive;
_isFast = false;
_isInvincible = false;
_miderelRenderer = GetComponent<SpriteRenderer>();
_origCol = _miderelRenderer.color;
_speedUpTimer = 0f;
currentSpeedUp = 1f;
// Default run speed. Maze sessions replace it in InitialiseMiderel.
_origSpeed = _baseSpeed = runSpeed = 2.5f;
// One jump event is built once and sent to observers on every jump.
jumpEvent = new GameEvent(GameEvent.GameAction.Jump, Obstacle.ObstacleType.None, 1, false);
trans = transform;
go = gameObject;
_miderelAnimator = GetComponent<Animator>();
_headlessBodyRenderer = headlessBody.GetComponent<SpriteRenderer>();
_headRenderer = head.GetComponent<SpriteRenderer>();
_hasSkates = SingletonMonoBehaviour<User>.Instance.iceSkates;
trans.localScale = new Vector3(0.3f,0.3f,0.3f);
// The starting height becomes ground level for jumps, landings, the wait pose and lane resets.
_initY = trans.position.y;

}

/// <summary>
/// Nothing runs without an active session or while paused by SetPaused. Movement is skipped during
/// a junction wait or a side-exit walk. Power-up expiry, shadow, darkness, head turns and the speed
/// ramp still run then; only timer accumulation stops when _pauseTimers is set.
/// </summary>
void Update () {
if(_currentState != PlayerState.Inactive){
if(!_playerPause){




if(!_waitingToMove && !_inTransition){
// TIMED MOVEMENT UPDATE
switch(_currentState)
{
case PlayerState.Running:
// lane change, left/right movement
_laneCurveTime += Time.deltaTime;
if(_onIce && !_hasSkates){
// CalculateLaneSwitch eases x toward the target lane. On ice without skates the rate is 7 instead
// of 20, so lane changes take longer.
trans.position = CalculateLaneSwitch(trans.position.x, 7f,  _currentLaneTarget, 3f);
}else{
trans.position = CalculateLaneSwitch(trans.position.x, 20f,  _currentLaneTarget, 4f);
}
break;

case PlayerState.Jumping:
// jump curve, up and down when z pressed jumping!
_jumpCurveTime += Time.deltaTime;
// Height comes from jumpCurve at the time since takeoff. Landing happens on the first frame the
// curve returns to _initY or lower, so the curve must drop that low or the state stays Jumping.
float jumpY = jumpCurve.Evaluate(_jumpCurveTime);
_miderelAnimator.ResetTrigger("BackToRun");

if(jumpY <= _initY){
jumpY = _initY;
_miderelAnimator.SetBool("OnGround", true);
trailMiderel.ChangeAnimState("OnGround", true);
if(headlessBody.activeInHierarchy){
headlessBodyAnimator.SetBool("OnGround", true);
}
_onGround = true;
_currentState = PlayerState.Running;
_SetIsIceStaking();
footDustSystem.Burst();
if(_currentSession.Started()){
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("MiderelLand", false);
}
// A junction stop that arrived mid-air was deferred by StopMovement; the wait pose starts only now
// that the player is on the ground.
if(_waitingOnJump){
_waitingOnJump = false;

DelayMovementStop();
}
}
trans.position = new Vector3(
trans.position.x,
jumpY,
trans.position.z
);
break;
}
}

// SPEEDUP and INVINCIBLE TIMERS
// only if in normal mode
// we need this to stay paused in ultra


if(!_pauseTimers){
// These static timers grow only while timers are not paused. The checks below still read them
// while paused, so a power-up already past its end still ends.
_powerupTimer += Time.deltaTime;
_lightningTimer += Time.deltaTime;
_superInvincibleTimer += Time.deltaTime;
_boostPadTimer += Time.deltaTime;

}

// Speed-up ends once its timer reaches SpeedUpDuration; the translucent look stays if another
// protection is still on. Example: normal mode with itemBoostPower 1 gives 4 s, and from 2.5 s the
// trail sprite toggles on every fifth frame as a warning.
if(_isFast && _lightningTimer >= SpeedUpDuration()){
// stop fast
currentSpeedUp = 1f;
_isFast = false;
_runType = 1; // normal
if(!CHEAT_UNTOUCHABLE && !_isInvincible && !_superInvincible){
SetTransparency(1f);
}
trailMiderel.SetSpriteRendererEnabled(true);
trailMiderel.gameObject.SetActive(false);
// in case we flashed out before stoppping
_flashOutCount = 0;
}else if(_isFast && _lightningTimer >= (SpeedUpDuration() - 1.5f)){
_flashOutCount++;
if(_flashOutCount % 5 == 0){
trailMiderel.ToggleSpriteRenderer();
}
}


// Invincibility uses the same warning in its last 1.5 seconds, but it toggles the body's
// transparency. _flashOutCount is shared by all three effects, so overlapping warnings change each
// other's rhythm.
if(_isInvincible && _powerupTimer >= InvincibleDuration()){
_isInvincible = false;
if(!CHEAT_UNTOUCHABLE && !_superInvincible && !_isFast){
SetTransparency(1f);
}
// in case we flashed out before stoppping
_flashOutCount = 0;
}else if(_isInvincible && _powerupTimer >= (InvincibleDuration() - 1.5f)){
_flashOutCount++;
if(_flashOutCount % 5 == 0){
ToggleTransparency();
}
}

// Super invincibility has fixed times: 5 s in total, with the warning from 3.5 s.
if(_superInvincible && _superInvincibleTimer >= 5){
// stop superinivncible
_superInvincible = false;
if(!CHEAT_UNTOUCHABLE && !_isInvincible && !_isFast){
SetTransparency(1f);
}
// in case we flashed out before stoppping
_flashOutCount = 0;
}else if(_superInvincible && _superInvincibleTimer >= 3.5f){
_flashOutCount++;
if(_flashOutCount % 5 == 0){
ToggleTransparency();
}
}


// The boost pad flag lasts 1 s on the timer. MiderelSpeed may also clear it earlier once the boost
// value has decayed.
if(_boosted && _boostPadTimer >= 1f){
_boosted = false;
}
// ALSO update shadow state if not in cutscene/wait state
shadow.SetAnimationState(_currentState == PlayerState.Jumping, trans.position.y);
// The shadow follows the player's x at ground height and a fixed depth. Its animation is told
// whether the player is airborne and how high.
shadow.thisTrans.position = new Vector3(
trans.position.x,
0,
-7.69f
);
// UPDATE DARKNESS TRANSPARENCY
if(_darknessTweening){
// iTween.FloatUpdate moves the overlay alpha toward the target set by SetDarkness at the given
// speed. The tween stops only when the value equals the target exactly.
Color darkCol = darknessRenderer.color;
float alpha = iTween.FloatUpdate(darkCol.a, _targetDarknessAlpha, 0.75f);
darknessRenderer.color = new Color(darkCol.r, darkCol.g, darkCol.b, alpha);
if(alpha == _targetDarknessAlpha){
_darknessTweening = false;
}
}
// UPDATE HEAD ROTATION IDLE ANIM
_headTurnCount++;
// _headTurnCount counts frames. After HEAD_TURN_WAIT frames, each eligible frame has a 70% chance
// (Random.value at least 0.3) to start the idle head turn, and starting it resets the count. A
// frame is eligible only when the player is grounded, running forward, visible, unpaused and not
// skating.
if(_headTurnCount >= HEAD_TURN_WAIT && Time.timeScale != 0f && !_playerPause && !_waitingToMove && !_inTransition && _miderelRenderer.enabled && Random.value >= HEAD_TURN_ODDS){
if(!_onIce || !_hasSkates){
if(_onGround && !_miderelAnimator.GetBool("SidewaysRun") && !_inTransition){
_MiderelTurn(true);
_headTurnCount = 0;
}
}
}


if(_isTurning){
// The turn ends once the head animation has played through (normalizedTime past 1) and is not
// blending into another state.
if(headAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !headAnimator.IsInTransition(0)){
_MiderelTurn(false);
}
}

// UPDATE SPEED FROM TIME
if(_currentSession.sessionType != GameSession.SessionType.Maze){
// Outside maze sessions, RUN_SPEED_INCREMENTS is read in pairs: a speed increase, then the seconds
// until the next step. The index moves on by two only if the entry after the pair is not negative,
// so a negative entry makes the last pair repeat. runSpeed never goes above 5.8325.
if(_speedIncrCountdown <= 0){
float _speedIncrCount = Constants.RUN_SPEED_INCREMENTS[_speedIncrIndex];
// set speed incr countdown
float _speedIncrMax = Constants.RUN_SPEED_INCREMENTS[_speedIncrIndex + 1];
// set next speed incr index
if(Constants.RUN_SPEED_INCREMENTS[_speedIncrIndex + 2] >= 0){
_speedIncrIndex += 2;
}
_speedIncrCountdown = _speedIncrMax;
// increase run speed by the incr count
runSpeed += _speedIncrCount;
if(runSpeed >= 5.8325f){
runSpeed = 5.8325f;
}
}
_speedIncrCountdown -= Time.deltaTime;
}
}

}

}
#endregion

#region Collision management
/// <summary>
/// Applies an item pickup without a physics contact. An obstacle that is already magnetized or
/// picked up is ignored, and this call marks it magnetized at the end, so each item is taken once.
/// The item kind is matched by substring of the object name, in the order of the checks. Unlike
/// OnTriggerEnter, this always notifies CollideItem and has no daily-challenge case.
/// </summary>
public void FakeCollide(Obstacle _hitObstacle){
if(!CHEAT_UNTOUCHABLE && !_hitObstacle.magnetized && !_hitObstacle.pickedUp){
// need to test particle status
MiderelParticleSystem parts = _hitObstacle.gameObject.GetComponent<MiderelParticleSystem>();
if(parts != null){
parts.Play();
}
// Speed-up restarts its timer, doubles the multiplier, shows the trail and makes the body
// translucent. A second pickup while fast only extends the effect.
if((_hitObstacle.name).Contains("item_Speedup")){
_lightningTimer = 0f;
currentSpeedUp = SPEEDUP_MULTIPLIER;
_isFast = true;
SetTransparency(INVINCIBLE_TRANSPARENCY);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupSpeedUp", false);
_runType = 2;
_ShowTrailMiderel();
}else if((_hitObstacle.name).Contains("item_Potion")){
_powerupTimer = 0f;
_isInvincible = true;
SetTransparency(INVINCIBLE_TRANSPARENCY);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupInvincible", false);

}else if((_hitObstacle.name).Contains("item_GoldFloor")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.GOLD_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
}else if((_hitObstacle.name).Contains("item_Ruby")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.RUBY_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
}else if((_hitObstacle.name).Contains("item_GoldCeiling")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.HANG_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
}else if((_hitObstacle.name).Contains("item_Diamond")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.DIAMOND_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);

}else if((_hitObstacle.name).Contains("item_FairyDiamond")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.F_DIAMOND_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
(_hitObstacle.GetComponent<FairyDiamond>()).collected = true;
}else if((_hitObstacle.name).Contains("item_ExtraLife")){
// Lives are capped at five: a pickup at 5 gives 6, which is clamped back to 5.
++lives;
if(lives > 5){
lives = 5;
}
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupExtraLife", false);
SingletonMonoBehaviour<HUD>.Instance.lives = lives;

}else if((_hitObstacle.name).Contains("item_Time")){
// Extra time is 5 s in hard mode or 10 s otherwise, scaled by itemExtraTime: a value of 1.5 gives
// 7.5 s or 15 s.
_currentSession.IncreaseTime(SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? 5f * SingletonMonoBehaviour<User>.Instance.itemExtraTime : 10f * SingletonMonoBehaviour<User>.Instance.itemExtraTime);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);

}else if((_hitObstacle.name).Contains("item_BoostPad")){
_boosted = true;
_boostSpeedUpVal = 2.5f;
_boostPadTimer = 0f;
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupSpeedUp", false);
}
_hitObstacle.HideSprite();
_hitObstacle.magnetized = true;
// The collected item is flagged so its segment and track do not spawn it again.
_currentSession.SetDontSpawn(_hitObstacle.SegIndex(), _hitObstacle.TrackIndex());
SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.CollideItem, _hitObstacle.obstacleType, 1, false));
}
}
/// <summary>
/// Handles physics contacts; with the untouchable cheat on, nothing happens. Colliders without an
/// Obstacle and deactivated obstacles are ignored. Items apply their effect, and hazards cost a
/// life unless a protection is active. Boost pads and puddles are recognised by name only when the
/// obstacle is neither an Item nor a hazard.
/// </summary>
void OnTriggerEnter (Collider collider) {
if(!CHEAT_UNTOUCHABLE){
Obstacle _hitObstacle = collider.gameObject.GetComponent<Obstacle>();
MiderelParticleSystem parts = collider.gameObject.GetComponent<MiderelParticleSystem>();

// Set only for effects that observers should hear about; the boost pad and puddle branches leave
// it false.
bool _shouldNotify = false;
// need to test particle status
if(parts != null && _hitObstacle != null && !_hitObstacle.deactivated){
parts.Play();
}


if(_hitObstacle != null && !_hitObstacle.deactivated){
if(_hitObstacle is Item){
if((_hitObstacle.name).Contains("item_Speedup")){
_lightningTimer = 0f;
currentSpeedUp = SPEEDUP_MULTIPLIER;
_isFast = true;
SetTransparency(INVINCIBLE_TRANSPARENCY);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupSpeedUp", false);
_runType = 2;
_ShowTrailMiderel();
_shouldNotify = true;
}else if((_hitObstacle.name).Contains("item_Potion")){
_powerupTimer = 0f;
_isInvincible = true;
SetTransparency(INVINCIBLE_TRANSPARENCY);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupInvincible", false);
_shouldNotify = true;
}else if((_hitObstacle.name).Contains("item_GoldFloor")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.GOLD_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
_shouldNotify = true;
}else if((_hitObstacle.name).Contains("item_Ruby")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.RUBY_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
_shouldNotify = true;
}else if((_hitObstacle.name).Contains("item_GoldCeiling")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.HANG_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
_shouldNotify = true;
}else if((_hitObstacle.name).Contains("item_Diamond")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.DIAMOND_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
_shouldNotify = true;
}else if((_hitObstacle.name).Contains("item_FairyDiamond")){
SingletonMonoBehaviour<GameCore>.Instance.IncrPersistantGold(Mathf.FloorToInt(Constants.F_DIAMOND_VAL * SingletonMonoBehaviour<User>.Instance.itemGoldMultiplier));
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
(_hitObstacle.GetComponent<FairyDiamond>()).collected = true;
_shouldNotify = true;
}else if((_hitObstacle.name).Contains("item_ExtraLife")){
++lives;
if(lives > 5){
lives = 5;
}
SingletonMonoBehaviour<HUD>.Instance.lives = lives;
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupExtraLife", false);
_shouldNotify = true;
}else if((_hitObstacle.name).Contains("item_Time")){
_currentSession.IncreaseTime(SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? 5f * SingletonMonoBehaviour<User>.Instance.itemExtraTime : 10f * SingletonMonoBehaviour<User>.Instance.itemExtraTime);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupGold", false);
_shouldNotify = true;
}else if((_hitObstacle.name).Contains("item_DailyChallenge")){
SingletonMonoBehaviour<User>.Instance.AddDailyToken();
_shouldNotify = true;
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupExtraLife", false);
}
// Every Item's sprite is hidden on contact, including an Item whose name matches none of the
// checks.
_hitObstacle.HideSprite();
}else if(_hitObstacle is Hazard || _hitObstacle is ProximityHazard){
// A potion, speed-up, super invincibility or the invulnerable cheat each make hazard contact
// harmless. The hazard is still hidden below if it can be destroyed.
if(!_isInvincible && !CHEAT_INVULNERABLE && !_isFast && !_superInvincible){
_shouldNotify = true;
lives--;
if(lives <= 0){
lives = 0;
}
// ResetToMiddleLane sets the state to Running, so the state saved next for ResetState is Running
// here. Inactive then stops Update until something sets the state again, such as ResetToMiddleLane
// in the death callback.
ResetBaseSpeed();
ResetToMiddleLane();
_speedUpTimer = 0f;
// save current state
_onDeathState = _currentState;
_currentState = PlayerState.Inactive;
// notifiy observers of death by dark/ice
if(_inDarkness){
SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.DarkDeath, _hitObstacle.obstacleType, 1, false));
}
if(_onIce){
SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.IceDeath, _hitObstacle.obstacleType, 1, false));
}

// The session stops and the core pauses before the branch. With lives left, the core is unpaused
// and the death animation plays; its callback returns the player to the middle lane and resumes
// the session.
_currentSession.StopSession();
SingletonMonoBehaviour<GameCore>.Instance.SetPaused(true);
if(lives == 0){
DoDeathLogic(_hitObstacle);
}else{
// not end of game
SingletonMonoBehaviour<GameCore>.Instance.EndGameSession();
// update HUD lives
SingletonMonoBehaviour<HUD>.Instance.lives = lives;
SingletonMonoBehaviour<GameCore>.Instance.SetPaused(false);
SingletonMonoBehaviour<DeathController>.Instance.Play(_currentSession.MiderelCurrentTerrain(), _hitObstacle.obstacleType, lives, false, delegate() {
ResetToMiddleLane();
SingletonMonoBehaviour<GameCore>.Instance.ResumeSession();
});
}
}
// destoy item
if(_hitObstacle.canBeDestroyed){
_hitObstacle.HideSprite();
}
}else if((_hitObstacle.name).Contains("item_BoostPad")){
_boosted = true;
_boostSpeedUpVal = 2.5f;
_boostPadTimer = 0f;
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupSpeedUp", false);
}else if((_hitObstacle.name).Contains("Puddle")){
Debug.Log("Hit a puddle! TODO: Show puddle sprite");
}

// for power surge
_hitObstacle.DeactivateRowPartners();

// DeactivateRowPartners runs for every active obstacle touched, whether or not the player is
// protected. Destroyable obstacles are also marked so they do not respawn.
if(_hitObstacle.canBeDestroyed){
_currentSession.SetDontSpawn(_hitObstacle.SegIndex(), _hitObstacle.TrackIndex());
}
if(_shouldNotify){
SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.CollideItem, _hitObstacle.obstacleType, 1, false));
}
}
}
}
/// <summary>
/// Ends the run after a fatal hit; OnTriggerEnter calls it only once lives reach 0, but it also
/// handles remaining lives by playing the death animation and resuming. At 0 lives, challenge
/// sessions go straight to the failed screen and reset the challenge. Other sessions play the death
/// animation and then offer the save-me or show results.
/// </summary>
public void DoDeathLogic(Obstacle _hitObstacle){
SetPaused(false);
SingletonMonoBehaviour<GameCore>.Instance.EndGameSession();
SingletonMonoBehaviour<GameCore>.Instance.SetPaused(false);
ResetToMiddleLane();

if(lives == 0){
// end of game
if(_currentSession.sessionType == GameSession.SessionType.Challenge){
// quit game, display failed screen
SingletonMonoBehaviour<AudioManager>.Instance.CutSounds();
ResetToMiddleLane();
SingletonMonoBehaviour<GameCore>.Instance.SetGameplayPause(false);
SingletonMonoBehaviour<HUD>.Instance.Hide();
SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushChallengeFailed(_currentSession.CurrentChallengeData(false));
// make sure we force end
_currentSession.ResetChallenge();
}else{
SingletonMonoBehaviour<AudioManager>.Instance.CutSounds();
SingletonMonoBehaviour<DeathController>.Instance.Play(_currentSession.MiderelCurrentTerrain(), _hitObstacle.obstacleType, lives, false, delegate() {
// The save-me is offered only once per session. _usedSaveMe is cleared in InitialiseMiderel.
if(_usedSaveMe){
ResetToMiddleLane();
SingletonMonoBehaviour<GameCore>.Instance.SetGameplayPause(false);
// Results use this run's score, the distance sent to observers, and the user's best distance and
// score for the current difficulty.
int _scoreThisRun = ScoreObserver.ScoreThisRun;
SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.GetDistance, Obstacle.ObstacleType.None, _currentSession.DistanceInMeters()));
int _bestDistance = SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? SingletonMonoBehaviour<User>.Instance.hardDistance : SingletonMonoBehaviour<User>.Instance.easyDistance;
int _bestScore = SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? SingletonMonoBehaviour<User>.Instance.hardScore : SingletonMonoBehaviour<User>.Instance.easyScore;

SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushResults(_currentSession.DistanceInMeters(), _bestDistance,  _scoreThisRun, _bestScore, GameSession.GetAppropriateScoreComment(_currentSession.DistanceInMeters()));
}else{
// The first callback accepts the save-me: it marks it used and resumes the session. The second
// callback declines and shows the same results as the branch above.
SingletonMonoBehaviour<BelroVel.MenuController>.Instance.DisplaySaveMe(
delegate() {
_usedSaveMe = true;
ResetToMiddleLane();
footDustSystem.Resume();
SingletonMonoBehaviour<GameCore>.Instance.SetGameplayPause(false);
SingletonMonoBehaviour<GameCore>.Instance.ResumeSession();
},
delegate() {
ResetToMiddleLane();
SingletonMonoBehaviour<GameCore>.Instance.SetGameplayPause(false);
int _scoreThisRun = ScoreObserver.ScoreThisRun;
SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.GetDistance, Obstacle.ObstacleType.None, _currentSession.DistanceInMeters()));
int _bestDistance = SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? SingletonMonoBehaviour<User>.Instance.hardDistance : SingletonMonoBehaviour<User>.Instance.easyDistance;
int _bestScore = SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? SingletonMonoBehaviour<User>.Instance.hardScore : SingletonMonoBehaviour<User>.Instance.easyScore;

SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushResults(_currentSession.DistanceInMeters(), _bestDistance,  _scoreThisRun, _bestScore, GameSession.GetAppropriateScoreComment(_currentSession.DistanceInMeters()));
}
);
}
});
}
}else{
SingletonMonoBehaviour<DeathController>.Instance.Play(_currentSession.MiderelCurrentTerrain(), _hitObstacle.obstacleType, lives, false, delegate() {
ResetToMiddleLane();
footDustSystem.Resume();
SingletonMonoBehaviour<GameCore>.Instance.SetGameplayPause(false);
SingletonMonoBehaviour<GameCore>.Instance.ResumeSession();
});
}
}
#endregion

/// <summary>
/// Spends the user's stored potion for 5 s of super invincibility, timed in Update; with no potion
/// owned it does nothing. The potion flag and the HUD icon are cleared, so one potion is used once.
/// </summary>
public void UseSuperInvincibility(){
if(SingletonMonoBehaviour<User>.Instance.superInvincible){
_superInvincibleTimer = 0f;
_superInvincible = true;
SetTransparency(INVINCIBLE_TRANSPARENCY);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("PickupInvincible", false);
SingletonMonoBehaviour<User>.Instance.superInvincible = false;
SingletonMonoBehaviour<HUD>.Instance.potion = false;
}
}


// update from core
public void UpdateTime(float total, float passed){
// Fed with the session's total and elapsed time. Remaining time is clamped at 0: a total of 60
// with 62 passed gives 0.
_timeRemaining = total - passed;
_timePassed = passed;
if(_timeRemaining < 0f){
_timeRemaining = 0f;
}
// update to get correct speed!
_speedUpTimer = passed;
}

/// <summary>
/// Multiplier on runSpeed in MiderelSpeed: 1 normally, and SPEEDUP_MULTIPLIER (2) while a speed-up
/// is active.
/// </summary>
public float currentSpeedUp{
get; set;
}

public void MiderelResetTalkAnim(){
// Voice callback for the speaking wait pose; it swaps the speaking animation for the silent one,
// using the hatted version in darkness.
if(_inDarkness){
waitSpeakHardHatAnim.SetActive(false);
hattedWaitAnim.SetActive(true);
}else{
waitSpeakAnim.SetActive(false);
waitAnim.SetActive(true);
}
}

/// <summary>
/// Switches between the running sprite and the junction wait pose. Both directions pause dust and
/// snap height to ground, and HUD controls show only while not waiting.
/// </summary>
private void ShowWaitAnim(bool show){
_miderelRenderer.enabled = !show;
footDustSystem.Pause();
trans.position = new Vector3(trans.position.x, _initY, trans.position.z);
// With a roll of 70 to 99 (30%), the speaking wait animation and its voice line play.
// MiderelResetTalkAnim swaps the animation back when the voice ends.
int rand = UnityEngine.Random.Range(0,100);
SingletonMonoBehaviour<HUD>.Instance.controlls = !show;
// Leaving the wait hides all four wait animations and puts the normal hat back in darkness.
if(!show){
waitSpeakHardHatAnim.SetActive(false);
hattedWaitAnim.SetActive(false);
waitSpeakAnim.SetActive(false);
waitAnim.SetActive(false);
if(_inDarkness){
normalHat.SetActive(true);
}
// hide navigation as hes moving
SingletonMonoBehaviour<HUD>.Instance.navigation = false;
}else{

// pause gameplay so head turns dont run
_pauseTimers = true;
// The trail is hidden while waiting. Jump and the side-exit coroutines restore it if the speed-up
// is still on.
normalHat.SetActive(false);
trailMiderel.gameObject.SetActive(false);
if(_inDarkness){
if(rand >= 70){
waitSpeakHardHatAnim.SetActive(true);
SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice("410-30", SingletonMonoBehaviour<User>.Instance.currentLang(), MiderelResetTalkAnim);
}else{
hattedWaitAnim.SetActive(show);
}
}else{
if(rand >= 70){
waitSpeakAnim.SetActive(true);
SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice("410-30", SingletonMonoBehaviour<User>.Instance.currentLang(), MiderelResetTalkAnim);
}else{
waitAnim.SetActive(show);
}
}
}
}
/// <summary>
/// Clears every power-up flag and its visuals at once; InitialiseMiderel zeroes the timers
/// separately.
/// </summary>
private void KillPowerups(){
currentSpeedUp = 1f;
_isFast = false;
_runType = 1;
SetTransparency(1f);
trailMiderel.gameObject.SetActive(false);
_flashOutCount = 0;
_isInvincible = false;
_superInvincible = false;
_boosted = false;
}
public void ResetDust(){
footDustSystem.SpriteSwap(false);
}
/// <summary>
/// Uses the ice dust sprites while on ice; ResetDust returns to the normal ones.
/// </summary>
public void SetDust(){
footDustSystem.SpriteSwap(_onIce);
}
public float MiderelZ(){
return trans.position.z;
}
public void PlayStep(){
// The footstep sound plays only while the core is in its running state.
if(SingletonMonoBehaviour<GameCore>.Instance.currentState == GameCore.GameState.STATE_RUNNING){
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("Run1", false);
}
}
public float GetOrigSpeed(){
return _origSpeed;
}
/// <summary>
/// Sets both the base and the current speed. GetOrigSpeed still returns the speed that
/// ResetBaseSpeed will restore.
/// </summary>
public void SetBaseSpeed(float val){
_baseSpeed = val;
runSpeed = val;
}
public void ResetBaseSpeed(){
// Restores the original speed, which undoes the time-based ramp, and ends any boost pad effect.
_baseSpeed = _origSpeed;
runSpeed = _origSpeed;
_boosted = false;
}
public void SetUntouchable(bool val){
// The untouchable flag skips every collision, items included. The invulnerable flag only blocks
// hazard damage. The infinite-time flag is only stored and read back here.
CHEAT_UNTOUCHABLE = val;
}
public void SetInvulnerable(bool val){
CHEAT_INVULNERABLE = val;
}
public void SetInfiniteTime(bool val){
CHEAT_INFINITE_TIME = val;
}
public bool GetIsInfiniteCheat(){
return CHEAT_INFINITE_TIME;
}
public void SetHasSkates(bool val){
_hasSkates = val;
}
public void SetOnIce(bool ice){
// Updates the skating visuals, then notifies IceStart on every call with true and IceEnd only when
// leaving ice, so repeated calls with true send IceStart again.
bool _wasOnIce = _onIce;
_onIce = ice;

_SetIsIceStaking();
if(_onIce){
SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.IceStart, Obstacle.ObstacleType.None));
}else if(!_onIce && _wasOnIce){
SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.IceEnd, Obstacle.ObstacleType.None));
}
}
public bool IsJumping(){
// True from takeoff until landing, because _onGround is cleared in Jump and set again on landing
// or lane reset.
return !_onGround;
}
public bool IsWaiting(){
return _waitingToMove;
}
public float SpeedUpDuration(){
// The base length is 2 s in hard mode or 4 s otherwise, multiplied by itemBoostPower: 1.5 gives 3
// s or 6 s.
float duration = SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? 2f : 4f;
return duration * SingletonMonoBehaviour<User>.Instance.itemBoostPower;
}
public float InvincibleDuration(){
// Same base as the speed-up, but itemInvincibleTime is added: 2 gives 4 s or 6 s.
float duration = SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? 2f : 4f;
return duration + SingletonMonoBehaviour<User>.Instance.itemInvincibleTime;
}
public int CurrentLane(){
// Reports the lane from x, with 0.2 leeway around -1 and 0; anything else counts as lane 1.
// Mid-switch at x = -0.7, x falls outside both windows and the result is 1.
if(CloseEnough(trans.position.x, -1f, JUMP_TOLERANCE)){
return -1;
}else if(CloseEnough(trans.position.x, 0f, JUMP_TOLERANCE)){
return 0;
}
return 1;
}
#region Movement Functions
public bool overObject(int lane){
// True only while airborne with the given lane as the target.
if(!_onGround && _currentLaneTarget == lane){
return true;
}
return false;
}

/// <summary>
/// Moves x a fraction of the remaining gap toward destinationX each frame. The large factor is
/// multiplied in and divided out again, so the step is gap × movementVal × deltaTime × 1500 / 4096.
/// At 60 fps with movementVal 20, that is about 12% of the gap per frame; with 7 it is about 4%.
/// </summary>
private Vector3 CalculateLaneSwitch(float xPos, float movementVal, float destinationX, float switchMagic){
float currPos = xPos;
if(xPos < destinationX){
// move right
float scaledPos = xPos * 4849664f;
float scaledDest = destinationX * 4849664f;
float scaledGap = scaledDest - scaledPos;

scaledPos += scaledGap * movementVal * (Time.deltaTime * 1500f) / 4096f;

currPos = scaledPos / 4849664f;
// The position snaps to the lane when within 0.05 of it or past it. The step only shrinks the gap,
// so this ends the approach, and a long frame cannot leave x beyond the lane.
if(CloseEnough(currPos, destinationX, LANE_SWITCH_LEEWAY) || currPos > destinationX){
currPos = destinationX;
_currentState = PlayerState.Running;
}

}else if(xPos > destinationX){
// move left
float scaledPos = xPos * 4849664f;
float scaledDest = destinationX * 4849664f;
float scaledGap = scaledDest - scaledPos;

scaledPos += scaledGap * movementVal * (Time.deltaTime * 1500f) / 4096f;


currPos = scaledPos / 4849664f;
if(CloseEnough(currPos, destinationX, LANE_SWITCH_LEEWAY) || currPos < destinationX){
// move left
currPos = destinationX;
_currentState = PlayerState.Running;
}

}
return new Vector3(
currPos,
trans.position.y,
trans.position.z
);
}

public int CurrentTargetLane(){
return _currentLaneTarget;
}
public void ResetState(){
// Restores the state saved when a hazard hit set the player Inactive.
_currentState = _onDeathState;
}
public float MiderelSpeed(){
// Speed is runSpeed times the speed-up multiplier, times the boost value while a boost pad is
// active. Each call also drains the boost value by 1.5 per second and clears _boosted at 0.
// Example: 2.5 × 2 × 2.5 = 12.5 just after a boost during a speed-up. Called once a frame, the
// value is near 1 when Update's 1 s timer clears the boost.
float speed = runSpeed * currentSpeedUp;
if(_boosted){
speed *= _boostSpeedUpVal;
}
if(_boostSpeedUpVal > 0f){
_boostSpeedUpVal -= Time.deltaTime * 1.5f;
}
if(_boostSpeedUpVal <= 0f){
_boostSpeedUpVal = 0f;
_boosted = false;
}
return speed;
}
public void MoveLeft () {
// At a junction, the left exit, if available, starts a side exit. The sprite faces left through a
// negative x scale, the sideways run and side hat show, and GoLeftOffScreen walks the player out.
// After the fade to black, TransitionCoroutine waits for that walk to finish.
if(_waitingToMove){
if(_lAvailable){
_waitingToMove = false;
_inTransition = true;
SingletonMonoBehaviour<HUD>.Instance.map = false;
trans.localScale = new Vector3(
-Mathf.Abs(trans.localScale.x),
trans.localScale.y,
trans.localScale.z
);
ShowWaitAnim(false);
_miderelAnimator.SetBool("SidewaysRun", true);
if(_inDarkness){
normalHat.SetActive(false);
sideHat.SetActive(true);
}
StartCoroutine("GoLeftOffScreen");
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("4", false);
SingletonMonoBehaviour<AudioManager>.Instance.CancelVoiceCallback();
SingletonMonoBehaviour<BelroVel.MenuController>.Instance.FadeOutBlack(new EventDelegate(delegate() {
StartCoroutine("TransitionCoroutine");
}));
// start moving
}
}else if(!_inTransition){
if(trans == null){
return;
}
// When running, a left press moves the target lane by one and the camera follows. Presses are
// ignored while jumping or already at the left edge. The check uses the current x, so a second
// press during a switch moves the target again.
if(trans.position.x <= -1f || _currentState == PlayerState.Jumping){
// don't go off screen or if jumping
return;
}
// new stuff for shifting
if(_currentLaneTarget == 1){
_currentLaneTarget = 0;
_laneCurveTime = 0f;
}else if(_currentLaneTarget == 0){
_currentLaneTarget = -1;
_laneCurveTime = 0f;
}
_gameCam.LaneShift(_currentLaneTarget);
}
}
IEnumerator GoLeftOffScreen(){
// Walks left at 2 units per second until x passes -2, about one second from the middle lane. It
// then reports the left exit to the session, snaps x to the target lane and ends the transition,
// restoring hats, dust, trail and timers.
while(true){
trans.position = new Vector3(
trans.position.x - (Time.deltaTime * 2f),
trans.position.y,
trans.position.z
);
if(trans.position.x < -2f){
// modify level to next level
_currentSession.SelectMazeMovementDirection(DPoint.Direction.LEFT);
trans.position = new Vector3(
_currentLaneTarget,
trans.position.y,
trans.position.z
);
if(_inDarkness){
normalHat.SetActive(true);
sideHat.SetActive(false);
}
_inTransition = false;
footDustSystem.Resume();
footDustSystem.Catchup();
if(_isFast){
_ShowTrailMiderel();
}
_pauseTimers = false;
break;
}
yield return null;
}
}
public void MoveRight () {
// Mirror of MoveLeft: picks the right exit at a junction, or moves one lane right while running.
if(_waitingToMove){
if(_rAvailable){
_waitingToMove = false;
_inTransition = true;
SingletonMonoBehaviour<HUD>.Instance.map = false;
trans.localScale = new Vector3(
Mathf.Abs(trans.localScale.x),
trans.localScale.y,
trans.localScale.z
);
ShowWaitAnim(false);
_miderelAnimator.SetBool("SidewaysRun", true);
if(_inDarkness){
normalHat.SetActive(false);
sideHat.SetActive(true);
}
StartCoroutine("GoRightOffScreen");
// start moving
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("6", false);
SingletonMonoBehaviour<AudioManager>.Instance.CancelVoiceCallback();
SingletonMonoBehaviour<BelroVel.MenuController>.Instance.FadeOutBlack(new EventDelegate(delegate() {
StartCoroutine("TransitionCoroutine");
}));
}
}else if(!_inTransition){
if(trans == null){
return;
}
if(trans.position.x >= 1f || _currentState == PlayerState.Jumping){
// don't go off screen or if jumping
return;
}
// new stuff for shifting
if(_currentLaneTarget == 0){
_currentLaneTarget = 1;
_laneCurveTime = 0f;
}else if(_currentLaneTarget == -1){
_currentLaneTarget = 0;
_laneCurveTime = 0f;
}
_gameCam.LaneShift(_currentLaneTarget);
}
}

IEnumerator GoRightOffScreen(){
// Mirror of GoLeftOffScreen: leaves past x = 2 and reports the right exit.
while(true){
trans.position = new Vector3(
trans.position.x + (Time.deltaTime * 2f),
trans.position.y,
trans.position.z
);
if(trans.position.x > 2f){
// modify level to next level
_currentSession.SelectMazeMovementDirection(DPoint.Direction.RIGHT);
trans.position = new Vector3(
_currentLaneTarget,
trans.position.y,
trans.position.z
);
if(_inDarkness){
normalHat.SetActive(true);
sideHat.SetActive(false);
}
_inTransition = false;
footDustSystem.Resume();
footDustSystem.Catchup();
if(_isFast){
_ShowTrailMiderel();
}
_pauseTimers = false;
break;
}
yield return null;
}
}

public void Jump () {
// At a junction, the up exit continues the maze straight ahead and unpauses timers. While running,
// a jump starts only if x is within 0.2 of the target lane, and x then snaps onto that lane. With
// target 1, x 0.85 jumps and x 0.7 ignores the press.
if(_waitingToMove){
if(_uAvailable){
footDustSystem.Resume();
_miderelAnimator.SetBool("SidewaysRun", false);
ShowWaitAnim(false);
_currentSession.ContinueMaze();
_waitingToMove = false;
_pauseTimers = false;
shadow.SetVisible(true);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("8", false);
SingletonMonoBehaviour<AudioManager>.Instance.CancelVoiceCallback();
if(_isFast){
_ShowTrailMiderel();
}
}
}else if(_currentState == PlayerState.Running){
if(CloseEnough(trans.position.x, _currentLaneTarget, JUMP_TOLERANCE)){
footDustSystem.Pause();
_currentState = PlayerState.Jumping;
_jumpCurveTime = 0f;
_miderelAnimator.SetBool("OnGround", false);
trailMiderel.ChangeAnimState("OnGround", false);
if(headlessBody.activeInHierarchy){
headlessBodyAnimator.SetBool("OnGround", false);
}
_onGround = false;
_SetIsIceStaking();
trans.position = new Vector3(
_currentLaneTarget,
_initY,
trans.position.z
);
SingletonMonoBehaviour<ObserverManager>.Instance.Notify(jumpEvent);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("MiderelJump", false);
}
}
}

public void MoveDown(){
// At a junction, takes the down exit through the session; while running it does nothing.
if(_waitingToMove){
if(_dAvailable){
_miderelAnimator.SetBool("SidewaysRun", false);
ShowWaitAnim(false);
_currentSession.SelectMazeMovementDirection(DPoint.Direction.DOWN);
shadow.SetVisible(true);
SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("2", false);
SingletonMonoBehaviour<AudioManager>.Instance.CancelVoiceCallback();
}
}
}

// we srap paused gameplay objects and wait until transition screen has popped up
// to unpause them
public IEnumerator TransitionCoroutine(){
// Polls at the end of each frame until the side-exit walk clears _inTransition, then plays the
// transition in.
while(true){
yield return new WaitForEndOfFrame();
if(!_inTransition){
SingletonMonoBehaviour<BelroVel.MenuController>.Instance.TransitionInHeadFast();
break;
}
}
}

public void ToggleTransparency(){
// Flips between the translucent and the opaque look. The exact comparison works because
// SetTransparency writes the same constant back.
if(_miderelRenderer.color.a == INVINCIBLE_TRANSPARENCY){
SetTransparency(1.0f);
}else{
SetTransparency(INVINCIBLE_TRANSPARENCY);
}
}
public void SetTransparency(float val){
// Applies the saved colour with the given alpha to the body, head, headless body and all three
// hats. Hat renderers are fetched on first use and cached.
_miderelRenderer.color = new Color(_origCol.r, _origCol.g, _origCol.b, val);
_headlessBodyRenderer.color = new Color(_origCol.r, _origCol.g, _origCol.b, val);
_headRenderer.color = new Color(_origCol.r, _origCol.g, _origCol.b, val);

if(_frontHatRenderer == null){
_frontHatRenderer = frontHat.GetComponent<SpriteRenderer>();
}
_frontHatRenderer.color = new Color(_origCol.r, _origCol.g, _origCol.b, val);

if(_sideHatRenderer == null){
_sideHatRenderer = sideHat.GetComponent<SpriteRenderer>();
}
_sideHatRenderer.color = new Color(_origCol.r, _origCol.g, _origCol.b, val);


if(_normHatRenderer == null){
_normHatRenderer = normalHat.GetComponent<SpriteRenderer>();
}
_normHatRenderer.color = new Color(_origCol.r, _origCol.g, _origCol.b, val);
}
/// <summary>
/// Enters the junction wait: input now picks exits instead of lanes, the wait pose shows and the
/// shadow hides.
/// </summary>
public void DelayMovementStop(){
// just wait
_waitingToMove = true;
_miderelAnimator.SetBool("SidewaysRun", true);
ShowWaitAnim(true);
shadow.SetVisible(false);
}
/// <summary>
/// Stores a junction stop to be applied on the next InitialiseMiderel.
/// </summary>
public void PrepareStopMovement(DPoint availableDir, DPoint.Direction currentDir){
_prepareStop = true;
_availableDir = availableDir;
_currentDir = currentDir;
}
/// <summary>
/// Stops at a maze junction and works out which control leads to which exit. The maze gives exits
/// as absolute directions, and these become controls relative to the current heading: up means
/// ahead and down means back. Example: heading RIGHT, a maze exit to the right maps to up, and one
/// upward maps to left. In mid-air the wait is deferred until landing, but the exit flags are set
/// now either way.
/// </summary>
public void StopMovement(DPoint availableDir, DPoint.Direction currentDir){

// end turning animation
if(_isTurning){
_MiderelTurn(false);
}

if(!_onGround){
// we're jumping
// wait until player lands
_waitingOnJump = true;
}else{
DelayMovementStop();
}
// ignore other miderel stuff
_uAvailable = false;	_dAvailable = false;
_lAvailable = false;
_rAvailable = false;
// The HUD gets the same exits as bit flags, combined with OR.
HUD.Directions availHUD = HUD.Directions.None;
// do a check to see if miderel can only go to one path
// left, right, up, down
// -1 left, 1 right
if(currentDir == DPoint.Direction.UP){
if(availableDir.up){
_uAvailable = true;
availHUD |= HUD.Directions.Up;
}
if(availableDir.down){
_dAvailable = true;
availHUD |= HUD.Directions.Down;
}
if(availableDir.left){
_lAvailable = true;
availHUD |= HUD.Directions.Left;
}
if(availableDir.right){
_rAvailable = true;
availHUD |= HUD.Directions.Right;
}
}
if(currentDir == DPoint.Direction.DOWN){
if(availableDir.up){
_dAvailable = true;
availHUD |= HUD.Directions.Down;
}
if(availableDir.down){
_uAvailable = true;
availHUD |= HUD.Directions.Up;
}
if(availableDir.left){
_rAvailable = true;
availHUD |= HUD.Directions.Right;
}
if(availableDir.right){
_lAvailable = true;
availHUD |= HUD.Directions.Left;
}
}
if(currentDir == DPoint.Direction.RIGHT){
if(availableDir.up){
_lAvailable = true;
availHUD |= HUD.Directions.Left;
}
if(availableDir.down){
_rAvailable = true;
availHUD |= HUD.Directions.Right;
}
if(availableDir.left){
_dAvailable = true;
availHUD |= HUD.Directions.Down;
}
if(availableDir.right){
_uAvailable = true;
availHUD |= HUD.Directions.Up;
}
}
if(currentDir == DPoint.Direction.LEFT){
if(availableDir.up){
_rAvailable = true;
availHUD |= HUD.Directions.Right;
}
if(availableDir.down){
_lAvailable = true;
availHUD |= HUD.Directions.Left;
}
if(availableDir.left){
_uAvailable = true;
availHUD |= HUD.Directions.Up;
}
if(availableDir.right){
_dAvailable = true;
availHUD |= HUD.Directions.Down;
}
}
SingletonMonoBehaviour<HUD>.Instance.navigation = true;
SingletonMonoBehaviour<HUD>.Instance.directions = availHUD;
}
public void ResetToMiddleLane(){
// Puts the player on the ground in the middle lane, moves the shadow and camera with it, and sets
// Running and the grounded animations. Session starts, hazard hits and death callbacks all use it.
trans.position = new Vector3(
0f,
_initY,
trans.position.z
);
shadow.thisTrans.position = new Vector3(
trans.position.x,
0,
-7.69f
);
_currentLaneTarget = 0;
_gameCam.LaneShift(_currentLaneTarget);
_onGround = true;
_currentState = PlayerState.Running;
_miderelAnimator.SetBool("OnGround", true);
trailMiderel.ChangeAnimState("OnGround", true);
if(headlessBody.activeInHierarchy){
headlessBodyAnimator.SetBool("OnGround", true);
}
}
#endregion

#region Darkness Functions
public void DisableDarkness(){
// Like SetDarkness(0), but it clears the overlay colour at once instead of tweening and leaves the
// HUD map alone.
frontHat.SetActive(false);
normalHat.SetActive(false);
// darkness
_targetDarknessAlpha = 0f;
darknessOverlay.localScale = new Vector3(
DARK_OVERLAY_SCALE1,
DARK_OVERLAY_SCALE1,
DARK_OVERLAY_SCALE1
);
// no darkness at level 0
_inDarkness = false;
darknessRenderer.color = new Color(0f, 0f, 0f, 0f);
}
public void SetDarkness(int darkLevel){
// Level 0 removes darkness. Levels 1 to 6 widen the overlay (scale 5 up to 7.5) and lower its
// target alpha (0.9 down to 0.75). Any other level changes nothing but still restarts the tween
// toward the previous target. The hat shown matches the head-turn state, and the maze map hides in
// darkness.
switch (darkLevel + 1)
{
case 1:
frontHat.SetActive(false);
normalHat.SetActive(false);
// darkness
_targetDarknessAlpha = 0f;
darknessOverlay.localScale = new Vector3(
DARK_OVERLAY_SCALE1,
DARK_OVERLAY_SCALE1,
DARK_OVERLAY_SCALE1
);
// no darkness at level 0
_inDarkness = false;
if(_currentSession.sessionType == GameSession.SessionType.Maze){
SingletonMonoBehaviour<HUD>.Instance.map = true;
}
break;
case 2:
if(_isTurning){
frontHat.SetActive(true);
}else{
normalHat.SetActive(true);
}
_targetDarknessAlpha = DARK_OVERLAY_ALPHA1;
darknessOverlay.localScale = new Vector3(
DARK_OVERLAY_SCALE1,
DARK_OVERLAY_SCALE1,
DARK_OVERLAY_SCALE1
);
// Darkness conditions met
_inDarkness = true;
if(_currentSession.sessionType == GameSession.SessionType.Maze){
SingletonMonoBehaviour<HUD>.Instance.map = false;
}
break;
case 3:
if(_isTurning){
frontHat.SetActive(true);
}else{
normalHat.SetActive(true);
}
_targetDarknessAlpha = DARK_OVERLAY_ALPHA2;
darknessOverlay.localScale = new Vector3(
DARK_OVERLAY_SCALE2,
DARK_OVERLAY_SCALE2,
DARK_OVERLAY_SCALE2
);
// Darkness conditions met
_inDarkness = true;
if(_currentSession.sessionType == GameSession.SessionType.Maze){
SingletonMonoBehaviour<HUD>.Instance.map = false;
}
break;
case 4:
if(_isTurning){
frontHat.SetActive(true);
}else{
normalHat.SetActive(true);
}
_targetDarknessAlpha = DARK_OVERLAY_ALPHA3;
darknessOverlay.localScale = new Vector3(
DARK_OVERLAY_SCALE3,
DARK_OVERLAY_SCALE3,
DARK_OVERLAY_SCALE3
);
// Darkness conditions met
_inDarkness = true;
if(_currentSession.sessionType == GameSession.SessionType.Maze){
SingletonMonoBehaviour<HUD>.Instance.map = false;
}
break;
case 5:
if(_isTurning){
frontHat.SetActive(true);
}else{
normalHat.SetActive(true);
}
_targetDarknessAlpha = DARK_OVERLAY_ALPHA4;
darknessOverlay.localScale = new Vector3(
DARK_OVERLAY_SCALE4,
DARK_OVERLAY_SCALE4,
DARK_OVERLAY_SCALE4
);
// Darkness conditions met
_inDarkness = true;
if(_currentSession.sessionType == GameSession.SessionType.Maze){
SingletonMonoBehaviour<HUD>.Instance.map = false;
}
break;
case 6:
if(_isTurning){
frontHat.SetActive(true);
}else{
normalHat.SetActive(true);
}
_targetDarknessAlpha = DARK_OVERLAY_ALPHA5;
darknessOverlay.localScale = new Vector3(
DARK_OVERLAY_SCALE5,
DARK_OVERLAY_SCALE5,
DARK_OVERLAY_SCALE5
);
// Darkness conditions met
_inDarkness = true;
if(_currentSession.sessionType == GameSession.SessionType.Maze){
SingletonMonoBehaviour<HUD>.Instance.map = false;
}
break;
case 7:
if(_isTurning){
frontHat.SetActive(true);
}else{
normalHat.SetActive(true);
}
_targetDarknessAlpha = DARK_OVERLAY_ALPHA6;
darknessOverlay.localScale = new Vector3(
DARK_OVERLAY_SCALE6,
DARK_OVERLAY_SCALE6,
DARK_OVERLAY_SCALE6
);
// Darkness conditions met
_inDarkness = true;
if(_currentSession.sessionType == GameSession.SessionType.Maze){
SingletonMonoBehaviour<HUD>.Instance.map = false;
}
break;
}
// begin tween
_darknessTweening = true;
}
#endregion

private void _ShowTrailMiderel(){
// Shows and reinitialises the speed-up trail; the trail skates only when the player is on ice with
// skates.
trailMiderel.gameObject.SetActive(true);
trailMiderel.Init();
if(_onIce && _hasSkates){
trailMiderel.ChangeAnimState("IceSkating", true);
}else{
trailMiderel.ChangeAnimState("IceSkating", false);
}
}

private void _SetIsIceStaking(){
// The skating animation for body and shadow needs both ice and skates, while the dust sprite
// follows ice alone.
if(_onIce && _hasSkates){
_miderelAnimator.SetBool("IceSkating", true);
shadow.SetIsSkating(true);
}else{
_miderelAnimator.SetBool("IceSkating", false);
shadow.SetIsSkating(false);
}
footDustSystem.SpriteSwap(_onIce);
}
private void _MiderelTurn(bool turn){
// The head turn replaces the single body sprite with separate head and headless body objects. The
// front hat replaces the normal hat only if the normal hat was showing, so no hat appears outside
// darkness.
_isTurning = turn;
// enable head / body animations
head.SetActive(turn);
headlessBody.SetActive(turn);
_miderelRenderer.enabled = !turn;

if(turn){
if(normalHat.activeInHierarchy){
normalHat.SetActive(false);
frontHat.SetActive(true);
}
}else{
if(frontHat.activeInHierarchy){
normalHat.SetActive(true);
frontHat.SetActive(false);
}
}
}
private bool CloseEnough(float v1, float v2, float leeway){
// Strict test: v1 must lie inside the open interval v2 ± leeway.
if(v1 > v2 - leeway && v1 < v2 + leeway){
return true;
}
return false;
}


public enum PlayerState {
Running = 0,
Jumping = 1,
Inactive = 2
}
// CONSTANT VARIABLES
public const float SPEEDUP_MULTIPLIER = 2f;
/// <summary>
/// Distance at which a lane switch snaps onto the lane.
/// </summary>
public const float LANE_SWITCH_LEEWAY = 0.05f;
/// <summary>
/// Window around a lane used for jumping and by CurrentLane.
/// </summary>
public const float JUMP_TOLERANCE = 0.2f;
public const float JUMP_DECAY = 0.95f;
public const float INCREASE_SPEED_INTERVAL = 10f;

public const float INVINCIBLE_TRANSPARENCY = 0.4f;

public const float DARK_OVERLAY_SCALE1 = 5f;
public const float DARK_OVERLAY_SCALE2 = 5.5f;
public const float DARK_OVERLAY_SCALE3 = 6f;
public const float DARK_OVERLAY_SCALE4 = 6.5f;
public const float DARK_OVERLAY_SCALE5 = 7f;
public const float DARK_OVERLAY_SCALE6 = 7.5f;
public const float DARK_OVERLAY_ALPHA1 = 0.9f;
public const float DARK_OVERLAY_ALPHA2 = 0.87f;
public const float DARK_OVERLAY_ALPHA3 = 0.85f;
public const float DARK_OVERLAY_ALPHA4 = 0.83f;
public const float DARK_OVERLAY_ALPHA5 = 0.8f;
public const float DARK_OVERLAY_ALPHA6 = 0.75f;
/// <summary>
/// Frames counted in Update before the idle head turn may start.
/// </summary>
public const int HEAD_TURN_WAIT = 1000;
/// <summary>
/// Random.value must be at least this, so each eligible frame has a 70% chance.
/// </summary>
public const float HEAD_TURN_ODDS = 0.3f;

/// <summary>
/// Awake sets this to 2.5, InitialiseMiderel sets 2.33325 in maze sessions, and the ramp in Update
/// raises it.
/// </summary>
public float runSpeed = 2f;
/// <summary>
/// Set by InitialiseMiderel, capped at 5 by pickups and floored at 0 by hazards.
/// </summary>
public int lives = 1;
#region public variables
public AnimationCurve laneShiftCurve;
public AnimationCurve iceShiftCurve1;
public AnimationCurve jumpCurve;
public MiderelShadow shadow;
public SpriteRenderer darknessRenderer;
public Transform darknessOverlay;
public GameObject normalHat;
public GameObject frontHat;
public Animator headlessBodyAnimator;
public GameObject headlessBody;
public Animator headAnimator;
public GameObject head;
public GameObject waitAnim;
public GameObject hattedWaitAnim;
public GameObject sideHat;
public GameObject waitSpeakAnim;
public GameObject waitSpeakHardHatAnim;
public FootDustSystem footDustSystem;
public TrailMiderel trailMiderel;
#endregion
#region private variables
private bool _pauseTimers; // pause timers on pause button, transition, shadow
private bool _onIce;
private bool _hasSkates;
private bool _isTurning;
// speed up / boost is calculated from the core
// we don't need time here
private static float _speedUpTimer; // track speedup from main timer
/// <summary>
/// _lightningTimer times the speed-up and _superInvincibleTimer times super invincibility; both are
/// static and are cleared by a reset or by a new pickup. _boostPadTimer is static too, but only a
/// boost pad pickup zeroes it.
/// </summary>
private static float _lightningTimer;
private static float _superInvincibleTimer;
private static float _boostPadTimer;
private float _origSpeed;
private float _baseSpeed;
/// <summary>
/// Cleared only during a jump.
/// </summary>
private bool _onGround = true;


private Transform trans;
private GameObject go;
private float _initY;
private float _laneCurveTime;
private float _jumpCurveTime;
private float _timeRemaining;
private bool _timedSession = true;
private int _runType = 1; // 0 = ultra, 1 = normal, 2 = super
private Animator _miderelAnimator;
private SpriteRenderer _miderelRenderer;
private SpriteRenderer _headlessBodyRenderer;
private SpriteRenderer _headRenderer;
private SpriteRenderer _frontHatRenderer;
private SpriteRenderer _sideHatRenderer;
private SpriteRenderer _normHatRenderer;
private Color _origCol;
private GameSession _currentSession;
private bool _isFast;
private bool _isInvincible; // jumps / potions
private bool _superInvincible; // super potion
private bool _boosted; // boosted by boost pad
/// <summary>
/// Boost multiplier, set to 2.5 on each boost pad and drained by MiderelSpeed.
/// </summary>
private float _boostSpeedUpVal = 2.5f;
private bool CHEAT_INVULNERABLE;
private bool CHEAT_UNTOUCHABLE;
private bool CHEAT_INFINITE_TIME;
private bool _darknessTweening;
/// <summary>
/// True during a junction wait, when input chooses exits.
/// </summary>
private bool _waitingToMove;
private float _targetDarknessAlpha;
private int _headTurnCount;
private bool _inDarkness;
/// <summary>
/// True while walking off screen to a side exit; it blocks movement and lane input.
/// </summary>
private bool _inTransition;
private bool _waitingOnJump;
// if we are available to use
private bool _lAvailable;
private bool _rAvailable;
private bool _uAvailable;
private bool _dAvailable;
/// <summary>
/// Set once the save-me is accepted; InitialiseMiderel clears it.
/// </summary>
private bool _usedSaveMe;
private GameEvent jumpEvent;
/// <summary>
/// Seconds until the next speed step of the ramp.
/// </summary>
private float _speedIncrCountdown;
private float _timePassed;
/// <summary>
/// Index of the current pair in RUN_SPEED_INCREMENTS.
/// </summary>
private int _speedIncrIndex;



/// <summary>
/// Set by SetPaused; Update does nothing while it is true.
/// </summary>
private bool _playerPause;
/// <summary>
/// Frame counter for the end-of-effect warning, shared by all three power-ups.
/// </summary>
private int _flashOutCount;
private GameCam _gameCam;
// target lanes
// -1 -> -1, 0 -> 0, 1 -> 1
private int _currentLaneTarget;
// available movements
private DPoint _availableDir;
private DPoint.Direction _currentDir;
/// <summary>
/// Set by PrepareStopMovement and used up by InitialiseMiderel.
/// </summary>
private bool _prepareStop;
private PlayerState _currentState;
/// <summary>
/// State saved on a hazard hit and restored by ResetState.
/// </summary>
private PlayerState _onDeathState;
#endregion
}
