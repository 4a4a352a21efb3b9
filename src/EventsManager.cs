/*
 * Serves as a static publish/subscribe hub: each delegate type and static event pair lets game
 * objects add handlers with += and lets another object raise the event through a matching static
 * method. The events use the event keyword, so code outside this class can only add or remove
 * handlers, and raising has to go through wrappers such as ChangeGameState or CollectCoin. Each
 * wrapper first checks its event for null, because an event with no subscribers is null and
 * calling it would throw a NullReferenceException. The wrappers pass their arguments through
 * unchanged and return nothing, so no answer flows back to the caller.
 */
using UnityEngine;

/// <summary>
/// Events manager.
/// </summary>
public class EventsManager{
	
	// Quando muda o estado do jogo - START, PLAY, DEAD
	public delegate void GameStateHandler(GameController.GameState state);
	/// <summary>
	/// The class keeps no copy of the last state passed to ChangeGameState, so a handler added
	/// later does not learn the state set before it subscribed. Static events last for the whole
	/// run, not one scene: a handler whose object is destroyed but never removed with -= stays in
	/// the list, and later raises still call it.
	/// </summary>
	public static event GameStateHandler onChangeGameStateEvent;
	
	// Bullet delegates!!!
	public delegate void BulletHandler(Bullet bullet, Collider2D obj);
	/// <summary>
	/// Raised by BulletTriggerEnter with both the bullet and the Collider2D it touched, so one
	/// handler can look at both sides of the contact.
	/// </summary>
	public static event BulletHandler onBulletTriggerEnterEvent;
	
	// Acionado quando o heroi morre
	public delegate void HeroDeadHandler(bool isDead);
	/// <summary>
	/// The bool reaches handlers as given, so the same event can report a death (true) or a value
	/// of false.
	/// </summary>
	public static event HeroDeadHandler onHeroDeadEvent;

	// Quando o Heroi coleta uma moeda. ativa o evento de apagar e reproduzir a animacao de apagar.
	public delegate void HeroCollectCoin(int value);
	/// <summary>
	/// The int is forwarded unchanged and is never checked for zero or a negative number here.
	/// </summary>
	public static event HeroCollectCoin onHeroCollectCoinEvent;

	// Quando o Heroi entra na tela esse evento eh acionado.
	public delegate void HeroEnterScreen(bool value);
	public static event HeroEnterScreen onHeroEnterScreenEvent;

	// Atualiza a HUD do Coin || GOO!!!!
	public delegate void UpdateCoinHud(int value);
	/// <summary>
	/// The three HUD events carry only the number to show; formatting and any running total are
	/// left to the handlers.
	/// </summary>
	public static event UpdateCoinHud onUpdateCoinHudEvent;
	public delegate void UpdateGooHud(int value);
	public static event UpdateGooHud onUpdateGooHudEvent;
	public delegate void UpdateDistanceHud(float value);
	public static event UpdateDistanceHud onUpdateDistanceHudEvent;

	// Envia para o Spawn Manager as informacoes para spawnar o bullet do inimigo
	public delegate void SpawnEnemyBullet (Vector3 pos, Vector3 rot, int type, float speed);
	/// <summary>
	/// Position, rotation, type and speed arrive exactly as passed; nothing here checks that type
	/// is known or that speed is positive.
	/// </summary>
	public static event SpawnEnemyBullet onSpawnEnemyBulletEvent;

	// Spawn Power UPS
	public delegate void SpawnPowerUps (Transform obj);
	/// <summary>
	/// The Transform is handed over as is, with no null check on the argument itself.
	/// </summary>
	public static event SpawnPowerUps onSpawnPowerUpsEvent;

	// Spawn a explotion on bullet collider
	public delegate void SpawnBulletExplotion(Transform trn);
	public static event SpawnBulletExplotion onSpawnBulletExplotionEvent;
	// powerups : Update power up hud related to type ( icon in HUD.)
	public delegate void PowerUpRemoveFromStage(int type);
	public static event PowerUpRemoveFromStage onPowerUpRemoveFromStage;
	// Pegacorn button
	public delegate void ChangePegacornMode(bool value);
	public static event ChangePegacornMode onChangePegacornMode;
	public delegate void showPegacornButton(bool value);
	public static event showPegacornButton onShowPegacornButtonEvent;
	public delegate void showDashButton();
	public static event showDashButton onShowDashButtonEvent;
	public delegate void useDashButton(int type);
	public static event useDashButton onUseDashButtonEvent;
	public delegate void performDash(bool value);
	public static event performDash onPerformDashEvent;

	// HUD do jogo
	public delegate void UpdateStartGame();
	public static event UpdateStartGame onUpdateStartGameEvent;
	
	// Inimigo Destruido - ação para regerar um novo inimigo.
	public delegate void EnemyDestroyedHandler(Transform obj);
	/// <summary>
	/// Takes the Transform of the destroyed enemy, while onEnemyRemovedEvent takes only an int
	/// type, so a handler that needs the position must subscribe here.
	/// </summary>
	public static event EnemyDestroyedHandler onEnemyDestroyedEvent;
	public delegate void EnemyRemoved(int enemyType);
	public static event EnemyRemoved onEnemyRemovedEvent;
	/// <summary>
	/// Handlers run one after another in the order they were added; if one throws, the later ones
	/// are skipped and the exception reaches whoever called this method.
	/// </summary>
	public static void ChangeGameState(GameController.GameState state){
		if (onChangeGameStateEvent != null) {
			// Calling the delegate reads the field once and runs that invocation list, so a
			// handler that adds or removes handlers during the call changes only later raises, not
			// this one.
			onChangeGameStateEvent(state);	
		}
	}

	public static void SpawnBulletExplotionMethod (Transform trn){
		if (onSpawnBulletExplotionEvent != null) {
			onSpawnBulletExplotionEvent(trn);
		}
	}

	public static void SpawnEnemyBulletTrigger(Vector3 pos, Vector3 rot, int type, float speed){

		if(onSpawnEnemyBulletEvent != null){

			onSpawnEnemyBulletEvent(pos, rot, type, speed);
		}
	}

	public static void BulletTriggerEnter(Bullet bullet, Collider2D obj){
		if(onBulletTriggerEnterEvent != null){
			onBulletTriggerEnterEvent(bullet,obj);
		}	
	}

	public static void HeroIsDead(bool isDead){
		if (onHeroDeadEvent != null) {
			onHeroDeadEvent(isDead);
		}
	}

	public static void HeroEnterScreenMethod(bool value){
		if (onHeroEnterScreenEvent != null) {
			onHeroEnterScreenEvent(value);	
		}
	}

	/// <summary>
	/// Every wrapper below repeats this pattern: check for null, then pass the arguments straight
	/// through.
	/// </summary>
	public static void CollectCoin(int value){
		if (onHeroCollectCoinEvent != null) {
			onHeroCollectCoinEvent(value);
		}
	}

	public static void UpdateGooHudMethod (int value){
		if (onUpdateGooHudEvent != null) {
			onUpdateGooHudEvent(value);	
		}
	}

	public static void UpdateCoinHudMethod(int value){
		if (onUpdateCoinHudEvent != null) {
			onUpdateCoinHudEvent(value);
		}
	}

	public static void UpdateDistanceHudMethod (float value){
		if (onUpdateDistanceHudEvent != null) {
			onUpdateDistanceHudEvent(value);	
		}
	}

	public static void SpawnPowerUpsMethod (Transform obj){
		if (onSpawnPowerUpsEvent != null) {
			onSpawnPowerUpsEvent(obj);
		}
	}

	public static void UpdatePowerUpRemoveFromStage (int type){
		if (onPowerUpRemoveFromStage != null) {
			onPowerUpRemoveFromStage(type);
		}
	}

	public static void ShowPegacornButtonMethod(bool value){
		if (onShowPegacornButtonEvent != null) {
			onShowPegacornButtonEvent(value);
		}
	}

	public static void UpdateChangePegacornMode (bool value){
		if (onChangePegacornMode != null) {
			onChangePegacornMode(value);	
		}
	}

	public static void showDashButtonMethod(){
		if (onShowDashButtonEvent != null) {
			onShowDashButtonEvent();
		}
	}

	public static void useDashButtonMethod(int type){
		if (onUseDashButtonEvent != null) {
			onUseDashButtonEvent(type);
		}
	}

	public static void performDashMethod(bool value){
		if (onPerformDashEvent != null) {
			onPerformDashEvent(value);
		}
	}

	public static void UpdateStartGameMethod(){
		if (onUpdateStartGameEvent != null) {
			onUpdateStartGameEvent();
		}
	}

	public static void EnemyDestroyed(Transform obj){
		if (onEnemyDestroyedEvent != null) {
			onEnemyDestroyedEvent(obj);	
		}
	}

	public static void EnemyRemovedMethod(int enemyType){
		if (onEnemyRemovedEvent != null) {
			// Invoke is the same call as onEnemyRemovedEvent(enemyType); the null check above is
			// still required, since Invoke on a null delegate throws too.
			onEnemyRemovedEvent.Invoke(enemyType);
		}
	}

	// Shop //
	public delegate void UpdateCoinShopMenu();
	public static event UpdateCoinShopMenu onUpdateCoinShopMenuEvent;
	// Switch Title Screen
	public delegate void SwitchScrollMenu(int nmenu = 0);
	/// <summary>
	/// Because the delegate declares nmenu = 0, a handler calling through this delegate type
	/// without an argument also gets 0.
	/// </summary>
	public static event SwitchScrollMenu onSwitchScrollMenuEvent;
	// Explotion position
	public delegate void UpdateSpawnExplotion(Vector3 pos);
	public static event UpdateSpawnExplotion onUpdateSpawnExplotionEvent;
	// Update Spawn Bullet Pos after fairy dead
	public delegate void UpdateSpawnBullet();
	public static event UpdateSpawnBullet onUpdateSpawnBulletEvent;
	// Update if the fairy bullet is dead
	public delegate void UpdateFairyIsDead(int pos);
	/// <summary>
	/// The int is passed on untouched; its range is not checked here.
	/// </summary>
	public static event UpdateFairyIsDead onUpdateFairyIsDeadEvent;
	// Update Hud Life for (Medal)
	public delegate void UpdateLifeHud();
	public static event UpdateLifeHud onUpdateLifeHudEvent;
	// Show the danger on the hud
	public delegate void UpdateShowDanger();
	public static event UpdateShowDanger onUpdateShowDangerEvent;
	public delegate void UpdatePegacornButtonHud();
	public static event UpdatePegacornButtonHud onUpdatePegacornButtonHudEvent;

	public static void UpdateCoinShopMenuMethod(){
		if (onUpdateCoinShopMenuEvent != null) {
			onUpdateCoinShopMenuEvent();	
		}
	}

	/// <summary>
	/// With the matching default, SwitchScrollMenuMethod() called with no argument hands 0 to every
	/// handler.
	/// </summary>
	public static void SwitchScrollMenuMethod(int nmenu = 0){
		if (onSwitchScrollMenuEvent != null) {
			onSwitchScrollMenuEvent(nmenu);
		}
	}

	public static void UpdateSpawnExplotionMethod (Vector3 pos){
		if (onUpdateSpawnExplotionEvent != null) {
			onUpdateSpawnExplotionEvent(pos);
		}
	}

	public static void UpdateSpawnBulletMethod(){
		if (onUpdateSpawnBulletEvent != null) {
			onUpdateSpawnBulletEvent();
		}
	}

	public static void UpdateFairyIsDeadMethod (int pos){
		if (onUpdateFairyIsDeadEvent != null) {
			onUpdateFairyIsDeadEvent(pos);
		}
	}

	public static void UpdateShowDangerMethod(){
		if (onUpdateShowDangerEvent != null) {
			onUpdateShowDangerEvent();	
		}
	}

	public static void UpdatePegacornButtonHudMethod(){
		if (onUpdatePegacornButtonHudEvent != null) {
			onUpdatePegacornButtonHudEvent();
		}
	}

	public static void UpdateLifeHudMethod (){
		if (onUpdateLifeHudEvent != null) {
			onUpdateLifeHudEvent();
		}
	}

	// Popups //
	public delegate void ShowContinuePopUp ();
	public static event ShowContinuePopUp onShowContinuePopUpEvent;
	public delegate void ShowFreeLifePopUp ();
	public static event ShowFreeLifePopUp onShowFreeLifePopUpEvent;
	public delegate void UseContinueGame (bool value);
	/// <summary>
	/// The bool lets one event carry both outcomes of the continue choice to the same handlers.
	/// </summary>
	public static event UseContinueGame onUseContinueGameEvent;
	public delegate void HidePowerUpIndicator (int type);
	public static event HidePowerUpIndicator onHidePowerUpIndicatorEvent;
	public delegate void UpdatePowerUpIndicator (int type, int timeLeft);
	/// <summary>
	/// Both ints go through unchanged, so timeLeft keeps whatever unit the caller counts in.
	/// </summary>
	public static event UpdatePowerUpIndicator onUpdatePowerUpIndicatorEvent;
	public delegate void HeroCollectPowerUp (int powerUpType);
	public static event HeroCollectPowerUp onHeroCollectPowerUpEvent;
	public delegate void EndPowerUpDuration (int powerUpType);
	/// <summary>
	/// Shares the int powerUpType form with onHeroCollectPowerUpEvent, so a handler can use the
	/// same value on both.
	/// </summary>
	public static event EndPowerUpDuration onEndPowerUpDurationEvent;

	// BOSS
	public delegate void BossEncounter (int type);
	public static event BossEncounter onBossEncounterEvent;
	public delegate void UpdateBossHealthBar (float health, float maxHealth);
	/// <summary>
	/// Health and maxHealth travel as a raw pair; nothing here divides them or guards against a
	/// maxHealth of zero.
	/// </summary>
	public static event UpdateBossHealthBar onUpdateBossHealthBarEvent;
	public delegate void UpdateBossDefeated (Transform bossTransform);
	public static event UpdateBossDefeated onUpdateBossDefeatedEvent;
	public delegate void HideBossHealthBar ();
	public static event HideBossHealthBar onHideBossHealthBarEvent;
	public delegate void ShowBossHealthBar();
	public static event ShowBossHealthBar onShowBossHealthBarEvent;

	// ENTER && EXIT SAFE REGION PLAYER NEED TO TAP
	public delegate void UpdateEnterSafeRegion ();
	public static event UpdateEnterSafeRegion onUpdateEnterSafeRegionEvent;
	public delegate void UpdateExitSafeRegion();
	public static event UpdateExitSafeRegion onUpdateExitSafeRegionEvent;

	// ** NEW ACHIEVEMENT SYSTEM ** //

	// Achievement Notification
	public delegate void UpdateAchievementNotificationFinish ();
	public static event UpdateAchievementNotificationFinish onUpdateAchievementNotificationFinishEvent;
	public delegate void ShowAchiementNotification(string textTitle,string textDetail, int type);
	/// <summary>
	/// The plain and bonus notifications are separate events, so a handler that wants both kinds
	/// must subscribe to each.
	/// </summary>
	public static event ShowAchiementNotification onShowAchiementNotificationEvent;
	public delegate void ShowAchiementNotificationBonus(string textTitle,string textDetail, int bonus, int bonusType);
	public static event ShowAchiementNotificationBonus onShowAchiementNotificationBonusEvent;

	// Fade popups from mission etc.
	public delegate void UpdateUIMission();
	public static event UpdateUIMission onUpdateUIMissionEvent;
	public delegate void ShowNewAchievementNotification(int mode);
	public static event ShowNewAchievementNotification onShowNewAchievementNotificationEvent;
	public delegate void ShowNewMissionNotification(int mode);
	public static event ShowNewMissionNotification onShowNewMissionNotificationEvent;

	public static void ShowContinuePopUpMethod (){
		if (onShowContinuePopUpEvent != null) {
			onShowContinuePopUpEvent();	
		}
	}

	public static void ShowFreeLifePopUpMethod (){
		if( onShowFreeLifePopUpEvent != null){
			onShowFreeLifePopUpEvent();
		}
	}

	public static void UseContinueGameMethod (bool value){
		if (onUseContinueGameEvent != null) {
			onUseContinueGameEvent(value);	
		}
	}

	public static void HidePowerUpIndicatorMethod(int type){
		if (onHidePowerUpIndicatorEvent != null) {
			onHidePowerUpIndicatorEvent(type);		
		}
	}

	/// <summary>
	/// With no subscribers the call just returns and the values are dropped, as in every wrapper
	/// here.
	/// </summary>
	public static void UpdatePowerUpIndicatorMethod (int type, int timeLeft){
		if (onUpdatePowerUpIndicatorEvent != null) {
			onUpdatePowerUpIndicatorEvent(type, timeLeft);		
		}
	}

	public static void CollectPowerUp(int powerUpType){
		if (onHeroCollectPowerUpEvent != null) {
			onHeroCollectPowerUpEvent(powerUpType);		
		}
	}

	public static void EndPowerUpDuratioMethod(int powerUpType){
		if (onEndPowerUpDurationEvent != null) {
			onEndPowerUpDurationEvent (powerUpType);	
		}
	}

	public static void ShowBossHealthBarMethod(){
		if (onShowBossHealthBarEvent != null) {
			onShowBossHealthBarEvent();
		}
	}

	public static void BossEncounterMethod(int type){
		if (onBossEncounterEvent != null) {
			onBossEncounterEvent(type);		
		}
	}

	/// <summary>
	/// Example: UpdateBossHealthBarMethod(30f, 120f) reaches each handler as (30, 120); any
	/// fraction such as 0.25 has to be computed by the handler.
	/// </summary>
	public static void UpdateBossHealthBarMethod(float health, float maxHealth){
		if (onUpdateBossHealthBarEvent != null) {
			onUpdateBossHealthBarEvent(health,maxHealth);		
		}
	}

	public static void UpdateBossDefeatedMethod (Transform bossTransform){
		if (onUpdateBossDefeatedEvent != null) {
			onUpdateBossDefeatedEvent(bossTransform);		
		}
	}

	public static void HideBossHealthBarMethod (){
		if (onHideBossHealthBarEvent != null) {
			onHideBossHealthBarEvent();		
		}
	}

	public static void UpdateEnterSafeRegionMethod (){
		if (onUpdateEnterSafeRegionEvent != null) {
			onUpdateEnterSafeRegionEvent();		
		}
	}

	public static void UpdateExitSafeRegionMethod(){
		if (onUpdateExitSafeRegionEvent != null) {
			onUpdateExitSafeRegionEvent();		
		}
	}

	public static void UpdateAchievementNotificationFinishMethod (){
		if (onUpdateAchievementNotificationFinishEvent != null) {
			onUpdateAchievementNotificationFinishEvent();		
		}
	}

	/// <summary>
	/// The strings are not checked, so null or empty text passes straight to the notification
	/// handlers.
	/// </summary>
	public static void ShowAchiementNotificationMethod (string textTitle, string textDetail, int type){
		if (onShowAchiementNotificationEvent != null) {
			onShowAchiementNotificationEvent (textTitle, textDetail, type);		
		}
	}

	public static void ShowAchiementNotificationBonusMethod (string textTitle, string textDetail, int bonus, int bonusType){
		if (onShowAchiementNotificationBonusEvent != null) {
			onShowAchiementNotificationBonusEvent (textTitle, textDetail, bonus, bonusType);		
		}	
	}

	public static void UpdateUIMissionMethod(){
		if (onUpdateUIMissionEvent != null) {
			onUpdateUIMissionEvent();		
		}
	}

	public static void ShowNewAchievementNotificationMethod(int mode){
		if (onShowNewAchievementNotificationEvent != null) {
			onShowNewAchievementNotificationEvent(mode);		
		}
	}

	public static void ShowNewMissionNotificationMethod(int mode){
		if (onShowNewMissionNotificationEvent != null) {
			// The int mode is forwarded as is; like the other notification wrappers, this one does
			// nothing when nothing has subscribed.
			onShowNewMissionNotificationEvent(mode);		
		}
	}

}
