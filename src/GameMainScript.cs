/*
 * Runs one scene's game loop as a single shared instance. It moves between main menu, in-game,
 * paused and result-screen states, emits enemies from wave data onto four paths, and passes the
 * player's hits to the enemies on the struck paths. It also tracks points, health, combo and a
 * timed aggression mode. startNewGame resets everything through nullTheGame, then chains the start
 * and sword-out animations through iTween completion callbacks to startEnemies, which starts the
 * clock and the self-rescheduling emitEnemy loop. emiterPoints holds the live enemies for each
 * direction: emitEnemy adds to it and enemyDestroyed removes from it. Finishing the last wave
 * starts the level-complete sequence, and health reaching zero schedules the result screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameMainScript : MonoBehaviour
{
    /// <summary>
    /// Time scale used outside aggression mode: set when aggression ends, as the resume target and
    /// when the menu is shown.
    /// </summary>
    public const float NORMAL_MODE_TIME_SCALE = 1f;
    /// <summary>
    /// Set in Awake by the first instance and not replaced by later ones.
    /// </summary>
    public static GameMainScript instance = null;
    public float IN_GAME_MUSIC_VOLUME = 1f;
    public float PAUSE_MUSIC_VOLUME = 0.3f;
    /// <summary>
    /// Pitch added for each destroyed enemy outside aggression mode; calculateMusicPitchStep sizes
    /// it so the pitch climbs from normal to max over the current combo target.
    /// </summary>
    public float CHANGE_MUSIC_PITCH_STEP;
    public int ninjaAbilityLevel = 0;
    /// <summary>
    /// Kept within 0..100 by setNinjaHealth; reaching exactly 0 triggers the death sequence in
    /// ninjaTakeAPunch.
    /// </summary>
    public float currentNinjaHealth = 100f;
    /// <summary>
    /// Raised by GAME_COMPLETE_MULTIPLIER in each nextLevel and reset to 1 by nullTheGame.
    /// </summary>
    public float currentGameCompleteMultiplier = 1f;
    public int currentLevel = 1;
    public GameObject healthBar;
    public int totalDestroyedEnemies = 0;
    public EnemySubWave enemySubWaveScript = null;
    public GameObject player;
    public GameObject poofEffect1;
    public GameObject poofEffect2;
    public GameObject poofEffect3;
    public GameObject takeAHitEffect;
    public GameObject emiterPointTopLeftPath;
    public GameObject emiterPointTopRightPath;
    public GameObject emiterPointDownLeftPath;
    public GameObject emiterPointDownRightPath;
    public CCText totalPointsText;
    public HUDScript hudScript;
    public MoonAndSunScript moonScript;
    public CloudScript cloudScript;
    public GameObject treeObject;
    /// <summary>
    /// Set on death and when returning to the menu; while true, enemyDestroyed still removes
    /// enemies but gives no combo, sound or points.
    /// </summary>
    public bool endGame = false;	
	
	private float playDrumsInMainMenuInterval = 9;
    private int currentEnemyWaveNumber = 0;
    private int currentEnemySubwaveNumber = 0;
    private int destroyedEnemiesCombo = 0;
    /// <summary>
    /// Keyed by ENEMY_DIRECTIONS; each value holds the path start object under "pathStartPoint"
    /// and, under "enemyArray", the list of enemies currently on that path.
    /// </summary>
    private Hashtable emiterPoints = null;
	private Vector3 fingerCoordinates;
    private Animation playerAnimations = null;
    private int totalPoints = 0;
    private string prevPathKey = null;
    /// <summary>
    /// Deep copy of the active wave's data, or null between waves; getNewRandomEnemy loads the next
    /// wave whenever it finds null.
    /// </summary>
    private Hashtable currentEnemyWave = null;
    private List<Hashtable> currentEnemySubWavesList = null;
    /// <summary>
    /// Seconds between emissions for the active wave, parsed from its "emitTime" and halved in
    /// aggression mode.
    /// </summary>
    private float emitTime = 0f;
    /// <summary>
    /// Last clip started by performHit, so a following hit can speed it up or restart it.
    /// </summary>
    private string currentAnimationName = null;
    private Clock clock = null;
    private bool aggressionMode = false;
    /// <summary>
    /// Number of aggression activations this game; shown as the "x" multiplier on the result
    /// screen.
    /// </summary>
    private int aggressionModeCounter = 0;
    /// <summary>
    /// Combo needed to enter aggression mode; starts at AGGRESION_MODE_ENEMY_TARGET and grows when
    /// aggression ends, from the second activation on.
    /// </summary>
    private int currentAggressionModeEnemyTarget;
    /// <summary>
    /// Multiplied by AGGRESION_MODE_MULTIPLIER at each activation, so later activations pay more
    /// per enemy.
    /// </summary>
    private float currentAggressionModePointsMultiplier;
    /// <summary>
    /// True while the level-complete sequence runs; it stops emitEnemy from rescheduling itself
    /// until nextLevel clears it.
    /// </summary>
    private bool levelCompleteAnimationPlaying = false;
    private GameStates currentGameState = GameStates.MAIN_MENU;
    
    void Awake()
    {
        // A second instance logs a message and leaves the existing reference in place; the
        // component itself stays in the scene.
        if (instance)
        {
            print("Only one instance of the GameMainScript script in a scene is allowed");
            return;
        }
        instance = this;
    }
    
    void Start()
    {
        // Built once per scene; nullTheGame does not rebuild these lists, so they carry across
        // games.
        emiterPoints = new Hashtable { 
                                      { ENEMY_DIRECTIONS.TOP_LEFT, new Hashtable {{ "pathStartPoint", emiterPointTopLeftPath }, { "enemyArray", new List<GameObject>() } } }, 
                                      { ENEMY_DIRECTIONS.TOP_RIGHT, new Hashtable { { "pathStartPoint", emiterPointTopRightPath}, { "enemyArray", new List<GameObject>() } } },
                                      { ENEMY_DIRECTIONS.DOWN_LEFT, new Hashtable { { "pathStartPoint", emiterPointDownLeftPath}, { "enemyArray", new List<GameObject>() } } },
                                      { ENEMY_DIRECTIONS.DOWN_RIGHT, new Hashtable { { "pathStartPoint", emiterPointDownRightPath}, { "enemyArray", new List<GameObject>() } } },
        };

        // Shows the starting wave and level values on the HUD, which stays hidden until a game
        // starts.
        setWaveNumber(currentEnemyWaveNumber);
        setCurrentLevel(currentLevel);
		
        hudScript.setHudVisible(false);

        playerAnimations = player.animation;
        // Once makes clips stop at their end unless a clip overrides its own wrap mode, as the die
        // clip does.
        playerAnimations.wrapMode = WrapMode.Once;

		// Drums and the idle pose repeat while the menu is up; nullTheGame's CancelInvoke stops
		// both when a game starts.
		InvokeRepeating("playDrumsSound", 0f, playDrumsInMainMenuInterval);

        InvokeRepeating("playIdleNinjaAnimation", 0f, 3f);

        clock = this.gameObject.GetComponent<Clock>();
    }

    public void playIdleNinjaAnimation()
    {
        playerAnimations.Play(NinjaAbilities.getNinjaMotion(NINJA_MOTION.IDLE_ANIMATION));
    }

    public void startNewGame() 
	{		
        // The reset comes first: it cancels the menu invokes and coroutines and restores health,
        // points and waves before any new schedule is made.
        nullTheGame();

        currentGameState = GameStates.IN_GAME;
        if (Configuration.musicIsOn())
        {
		    GameMainMusicManager.instance.playMusic(NinjaData.NORMAL_MUSIC_PITCH);
        }

        string animationName = NinjaAbilities.getNinjaMotion(NINJA_MOTION.START_ANIMATION);
        playerAnimations.CrossFade(animationName, .5f);
        hudScript.startBeginSwordAnimation();
        hudScript.tweenHudElementsAlpha(1f);

        // MoveTo with only a time acts as a timer here: when the start clip's length has passed,
        // iTween calls playSwordOutAnimation on this object.
        iTween.MoveTo(this.gameObject, iTween.Hash("time", playerAnimations[animationName].length, "oncomplete", "playSwordOutAnimation", "oncompletetarget", this.gameObject));
    }

    public void playSwordOutAnimation()
    {
        string animationName = NinjaAbilities.getNinjaMotion(NINJA_MOTION.SWORD_OUT_ANIMATION);
        playerAnimations.Play(animationName);

        // Same timer pattern: startEnemies runs once the sword-out clip has finished.
        iTween.MoveTo(this.gameObject, iTween.Hash("time", playerAnimations[animationName].length, "oncomplete", "startEnemies", "oncompletetarget", this.gameObject));
    }

    public void startEnemies()
    {
        clock.startClock();

        // emitEnemy reschedules itself, so this single call starts the whole emission loop.
        emitEnemy();

        print("startEnemies()!!!");
    }

    public void showMainMenu()
    {
        currentGameState = GameStates.MAIN_MENU;
        // endGame is set before the enemies are destroyed so that their removal gives no points or
        // combo; nullTheGame then sets it back to false.
        endGame = true;

        destroyAllEnemiesOnScene();

        nullTheGame();

        //stop all
        Time.timeScale = NORMAL_MODE_TIME_SCALE;        
        hudScript.tweenHudElementsAlpha(0f);
        hudScript.levelCompleteAnimationEnd();
        hudScript.showMainMenu();

        GameMainMusicManager.instance.stopMusic();

		// Restarts the menu loops that destroyAllEnemiesOnScene and nullTheGame have just
		// cancelled.
		InvokeRepeating("playDrumsSound", 0f, playDrumsInMainMenuInterval);

        InvokeRepeating("playIdleNinjaAnimation", 0f, 3f);
    }

    public void playDrumsSound()
    {
        SoundManager.instance.playSound(SOUND_IDS.DRUMS_SOUND);
    }

    public void nullTheGame()
    {
        // Cancels every Invoke on this component, including the emitEnemy loop, the menu loops and
        // a pending showResultScreen.
        CancelInvoke();

        print("nullTheGame() :: CANCEL ALL INVOKES!!!");

        StopAllCoroutines();

        // setPoints adds to the total, so the total is zeroed first and setPoints(0) only
        // refreshes the text.
        totalPoints = 0;
        setPoints(totalPoints);

        endGame = false;
        levelCompleteAnimationPlaying = false;

        currentEnemyWave = null;
        currentEnemyWaveNumber = 0;
        currentEnemySubwaveNumber = 0;
        destroyedEnemiesCombo = 0;
        currentGameCompleteMultiplier = 1f;
        currentLevel = 1;
        // Enemies still on the paths are not touched here; showMainMenu destroys them before
        // calling this method.
        enemySubWaveScript.dispose();

        totalDestroyedEnemies = 0;

        currentNinjaHealth = NinjaData.NINJA_HEALTH;
        setNinjaHealth(currentNinjaHealth);

        clock.stopClock();

        setWaveNumber(currentEnemyWaveNumber);
        setCurrentLevel(currentLevel);

        aggressionModeCounter = 0;
        // Clears only the flag and the HUD red cover here; the target and points multiplier are
        // reset just below.
        if (aggressionMode)
        {
            aggressionMode = false;
            hudScript.destroyRedCover();            
        }
        
        currentAggressionModeEnemyTarget = (int)NinjaData.AGGRESION_MODE_ENEMY_TARGET;
        currentAggressionModePointsMultiplier = NinjaData.AGGRESION_MODE_ENEMY_POINTS_MULTIPLIER;

        GameMainMusicManager.instance.changePitch(NinjaData.NORMAL_MUSIC_PITCH);
        // Must come after the target reset, because the step divides the pitch range by that
        // target.
        calculateMusicPitchStep();
    }

    public void pauseGame(bool state)
    {
        // false resumes the game and true pauses it.
        if (!state)
        {
            //play game
            hudScript.tweenHudElementsAlpha(1f);
            GameMainMusicManager.instance.tweenVolumeTo(IN_GAME_MUSIC_VOLUME, 1f);
            // Cancels iTweens on this object, such as an earlier time-scale ramp, before a new one
            // starts.
            iTween.Stop(this.gameObject);
            clock.resumeClock();
            currentGameState = GameStates.IN_GAME;
                        
            // Resumes the aggression countdown, which runs as an iTween on the player object and
            // was paused below.
            iTween.Resume(playerAnimations.gameObject);

            // Ramps Time.timeScale from 0 up to the current mode's scale over 2 seconds through
            // updateTimeScale; ignoretimescale is needed because timeScale is 0 while paused.
            iTween.ValueTo(this.gameObject, iTween.Hash("ignoretimescale", true, "from", 0f, "to", aggressionMode ? NinjaData.AGGRESION_MODE_TIME_SCALE : NORMAL_MODE_TIME_SCALE, "time", 2f, "onupdatetarget", this.gameObject, "onupdate", "updateTimeScale", "easetype", iTween.EaseType.linear));            
        }
        else
        {
            //pause game
            PopupManager.instance.showPauseScreenPopup();
            hudScript.tweenHudElementsAlpha(0f);

            hudScript.destroySwordAnimation();

            iTween.Stop(this.gameObject);

            // Pausing the player's iTweens keeps the aggression countdown from running out during
            // the pause.
            iTween.Pause(playerAnimations.gameObject);

            clock.pauseClock();
            GameMainMusicManager.instance.tweenVolumeTo(PAUSE_MUSIC_VOLUME, 1f);
            currentGameState = GameStates.PAUSED;

            // A zero time scale also freezes the pending Invoke timers, so enemy emission stops
            // too.
            Time.timeScale = 0f;
        }
    }

    public void updateTimeScale(float newValue)
    {
        Time.timeScale = newValue;
    }

    private void emitEnemy()
    {
        // getNewRandomEnemy has already spawned the object at the start of its path and registered
        // nothing yet.
        Hashtable enemy = getNewRandomEnemy();
        GameObject enemyObj = enemy["enemyObj"] as GameObject;
        ENEMY_DIRECTIONS enemyDirection = (ENEMY_DIRECTIONS)enemy["enemyDirection"];
        enemyObj.transform.position = iTweenPath.GetPath(enemyDirection.ToString())[0];

        Hashtable enemyWayHashtable = emiterPoints[enemyDirection] as Hashtable;
        List<GameObject> enemyArray = enemyWayHashtable["enemyArray"] as List<GameObject>;
        // Registering the enemy on its direction's list lets performHit and
        // destroyAllEnemiesOnScene reach it.
        enemyArray.Add(enemyObj);

        EnemyBehaviour script = enemyObj.GetComponent<EnemyBehaviour>();
        script.enemyStartMoving(enemy);

        // Reschedules itself only while the ninja is alive and no level-complete sequence is
        // running; for example, an emitTime of 2 gives the next emission after 2 s, or 1 s in
        // aggression mode.
        if (currentNinjaHealth > 0f && !levelCompleteAnimationPlaying)
        {
            print("emitEnemy() :: register invoke emitEnemy() !!!");
            Invoke("emitEnemy", (aggressionMode) ? emitTime / 2f : emitTime);
        }
    }

    private Hashtable getNewRandomEnemy()
    {
        if (currentEnemyWave == null)
        {
            // With no active wave, loads the wave at currentEnemyWaveNumber as a deep copy and
            // starts its first subwave.
            currentEnemyWave = NinjaData.instance.deepCopyEnemyWaveHashtable(NinjaData.enemyWavesList[currentEnemyWaveNumber]);
            // Going through ToString lets emitTime be stored either as a number or as text.
            emitTime = float.Parse(currentEnemyWave["emitTime"].ToString());
            currentEnemySubWavesList = currentEnemyWave["subwaves"] as List<Hashtable>;

            currentEnemySubwaveNumber = 0;
            enemySubWaveScript.initialize(currentEnemySubWavesList[currentEnemySubwaveNumber]);
        }

        Hashtable retEnemy = null;
        Hashtable enemyHashtable = enemySubWaveScript.getEnemy();
        // Enemy data (prefab, speeds, damage, points) is looked up by the id the subwave returned.
        Hashtable enemyInfoHash = NinjaData.instance.getEnemy(enemyHashtable["id"].ToString());
        List<ENEMY_DIRECTIONS> enemyWaysList = NinjaData.instance.convertListStrToDirections(enemyHashtable["directions"] as List<string>);

        // Shuffles the subwave's allowed directions and uses the first one.
        ENEMY_DIRECTIONS randDirection = getEmptyRandomPath(enemyWaysList);
        GameObject prefabObject = enemyInfoHash["prefab"] as GameObject;
        GameObject newEnemy = Instantiate(prefabObject, iTweenPath.GetPath(randDirection.ToString())[0], prefabObject.transform.rotation) as GameObject;
        
        // Enemies on the two right-hand paths are mirrored by negating their x scale.
        if (randDirection == ENEMY_DIRECTIONS.TOP_RIGHT || randDirection == ENEMY_DIRECTIONS.DOWN_RIGHT)
        {
            Vector3 newScale = newEnemy.transform.localScale;
            newScale.x = -newScale.x;
            newEnemy.transform.localScale = newScale;
        }

        retEnemy = new Hashtable() { 
                              {"id", enemyHashtable["id"]},
                              {"enemyObj", newEnemy}, 
                              {"enemyDirection", randDirection}, 
                              {"enemySpeed", enemyInfoHash["speed"]}, 
                              {"enemySlowSpeed", enemyInfoHash["slowSpeed"]},
                              {"startSlowMoving", enemyInfoHash["startSlowMoving"]},
                              {"endSlowMoving", enemyInfoHash["endSlowMoving"]},
                              {"damage", enemyInfoHash["damage"]},
                              {"givePoints", enemyInfoHash["givePoints"]},
        };
                
        // Advances only after this enemy has been drawn: an empty subwave moves on to the next
        // one, or ends the wave when none remain.
        if (enemySubWaveScript.getEnemyCount() <= 0)
        {
            currentEnemySubwaveNumber++;

            if (currentEnemySubWavesList.Count > currentEnemySubwaveNumber)
            {
                enemySubWaveScript.initialize(currentEnemySubWavesList[currentEnemySubwaveNumber]);
            }
            else
            {
                // null makes the next call load the following wave.
                currentEnemyWave = null;
                
                // Each finished wave switches between day and night.
                if (DayNightManager.instance.timeOfTheDay == DAY_TIME.NIGHT)
                {
                    DayNightManager.instance.changeDayTime(DAY_TIME.DAY);
                }
                else
                {
                    DayNightManager.instance.changeDayTime(DAY_TIME.NIGHT);
                }

                currentEnemyWaveNumber++;
                // After the last wave, emission stops, the index wraps to 0 and the level-complete
                // sequence starts; with 3 waves, finishing index 2 gives 3 > 2, so the index
                // becomes 0.
                if (currentEnemyWaveNumber > NinjaData.enemyWavesList.Count - 1)
                {
                    print("getNewRandomEnemy() :: cancel invoke emitEnemy()");
                    // The enemy being returned is still emitted by the caller, but
                    // levelCompleteAnimationPlaying then stops emitEnemy from scheduling another.
                    CancelInvoke("emitEnemy");
                    currentEnemyWaveNumber = 0;
                    levelCompleteAnimationPlaying = true;                    
                    
                    StartCoroutine(startLevelCompleteAnimation());
                }

                setWaveNumber(currentEnemyWaveNumber);
            }
        }
        
        return retEnemy;
    }

    public IEnumerator startLevelCompleteAnimation()
    {
        // Waits 1.5 s of scaled time before showing the level-complete animation.
        yield return new WaitForSeconds(1.5f);
        
        setCurrentLevel(currentLevel = currentLevel + 1);
        // The HUD receives nextLevel and this object; nextLevel is the method that resumes
        // emission.
        hudScript.playLevelCompleteAnimation("nextLevel", this.gameObject);        
    }

    public void nextLevel()
    {
        // Has no effect outside the IN_GAME state.
        if (currentGameState == GameStates.IN_GAME)
        {
            print("CALL NEXT LEVEL");
            //continue to show the enemy except when you win
            if (currentNinjaHealth > 0)            
            {
                print("nextLevel() :: register invoke emitEnemy() !!!");
                Invoke("emitEnemy", (aggressionMode) ? emitTime / 2f : emitTime);
            }
            
            // Each completed level raises the game-complete multiplier and fully restores health.
            currentGameCompleteMultiplier += NinjaData.GAME_COMPLETE_MULTIPLIER;            
            
            setNinjaHealth(NinjaData.NINJA_HEALTH);
            levelCompleteAnimationPlaying = false;
        }
    }

    public void performHit(Hashtable param)
    {
        // param is expected to hold one entry, an animation name keyed to the directions it
        // strikes; only the first key is read.
        IEnumerator keys = param.Keys.GetEnumerator();
        keys.MoveNext();
        
        string animationKeyId = keys.Current.ToString();
        List<ENEMY_DIRECTIONS> list = param[animationKeyId] as List<ENEMY_DIRECTIONS>;

        // A hit clip that is still running is doubled in speed; if the same clip is requested
        // again it is stopped, so CrossFade restarts it.
        if (playerAnimations.isPlaying && currentAnimationName != null)
        {
            playerAnimations[currentAnimationName].speed *= 2;
            if (currentAnimationName == animationKeyId)
            {
                playerAnimations.Stop();    
            }
            
        }

        playerAnimations[animationKeyId].speed = getNinjaAnimationsSpeed();
        // Layer 1 lets hit clips override the base clips; the damage clip uses layer 2 and
        // overrides these.
        playerAnimations[animationKeyId].layer = 1;
        playerAnimations[animationKeyId].blendMode = AnimationBlendMode.Blend;
        playerAnimations.CrossFade(animationKeyId, 0.5f);        
        currentAnimationName = animationKeyId;

        // Half the clip's duration at the current mode's speed, passed to each enemy's
        // registerHit; for example, a 1 s clip at speed 2 gives 0.25.
        float startFrame = playerAnimations[animationKeyId].length / (aggressionMode ? NinjaData.AGGRESSION_MODE_NINJA_ANIMATIONS_SPEED : NinjaData.NORMAL_MODE_NINJA_ANIMATIONS_SPEED) * 0.5f;

        foreach (ENEMY_DIRECTIONS direction in list)
        {
            SOUND_IDS soundID;
            if (direction == ENEMY_DIRECTIONS.TOP_LEFT)
            {
                soundID = SOUND_IDS.NINJA_HIT_TOP_LEFT;
            }
            else if (direction == ENEMY_DIRECTIONS.TOP_RIGHT)
            {
                soundID = SOUND_IDS.NINJA_HIT_TOP_RIGHT;
            }
            else if (direction == ENEMY_DIRECTIONS.DOWN_LEFT)
            {
                soundID = SOUND_IDS.NINJA_HIT_DOWN_LEFT;
            }
            else if (direction == ENEMY_DIRECTIONS.DOWN_RIGHT)
            {
                soundID = SOUND_IDS.NINJA_HIT_DOWN_RIGHT;
            }
            else
            {
                // A direction outside the four known ones ends the whole method, skipping any
                // later directions in the list.
                return;
            }

            SoundManager.instance.playSound(soundID);

            Hashtable enemyArrayHash = emiterPoints[direction] as Hashtable;
            List<GameObject> enemyArray = enemyArrayHash["enemyArray"] as List<GameObject>;

            // Every enemy on a struck path receives the hit.
            if (enemyArray.Count > 0)
            {
                for (int i = 0; i < enemyArray.Count; i++)
                {
                    GameObject enemy = enemyArray[i];
                    EnemyBehaviour script = enemy.GetComponent<EnemyBehaviour>();
                    script.registerHit(startFrame);
                }
            }
        }
    }

    private void removeEnemyFromDirectionList(ENEMY_DIRECTIONS direction, GameObject enemy)
    {
        // Stops the enemy's path movement before it leaves the list.
        iTween.Stop(enemy);
        Hashtable enemyArrayHash = emiterPoints[direction] as Hashtable;
        List<GameObject> enemyArray = enemyArrayHash["enemyArray"] as List<GameObject>;
        enemyArray.Remove(enemy);

        GameObject poofEffect = Instantiate(poofEffect1, enemy.transform.position, Quaternion.identity) as GameObject;

        GameObject poofEffect2 = Instantiate(poofEffect3, enemy.transform.position, Quaternion.identity) as GameObject;
        SecondPoofEffect secondPoofEffectScript = poofEffect2.GetComponent<SecondPoofEffect>();
        secondPoofEffectScript.emitFromAllOnce();
        
        Hashtable destroyEffectsHash = new Hashtable() { { "firstEffect", poofEffect }, { "secondEffect", poofEffect2 } };
        // A 1 s MoveTo acts as a timer that passes both poof effects to removeEffects for
        // destruction.
        iTween.MoveTo(poofEffect2, new Hashtable { {"time",1f}, { "oncomplete", "removeEffects"}, { "oncompletetarget", this.gameObject}, {"oncompleteparams", destroyEffectsHash } });
    }

    public void removeEffects(Hashtable param)
    {
        GameObject firstEffect = param["firstEffect"] as GameObject;
        GameObject secondeEffect = param["secondEffect"] as GameObject;

        Destroy(firstEffect);
        Destroy(secondeEffect);
    }

    private void destroyAllEnemiesOnScene()
    {
        int i = 0;
        foreach (DictionaryEntry entry in emiterPoints)
        {
            Hashtable enemyArrayHash = emiterPoints[entry.Key] as Hashtable;
            List<GameObject> enemyArray = enemyArrayHash["enemyArray"] as List<GameObject>;

            // Iterates over a copy so the loop is unaffected if destroying an enemy removes it
            // from the live list.
            GameObject[] copyEnemyArray = new GameObject[enemyArray.Count];
            enemyArray.CopyTo(copyEnemyArray);

            for (i = 0; i < copyEnemyArray.Length; i++)
            {
                GameObject enemy = copyEnemyArray[i];
                EnemyBehaviour script = enemy.GetComponent<EnemyBehaviour>();
                script.undestroyable = false;
                script.destroyEnemy();
            }
        }

        // Also cancels the emitEnemy loop and every other pending Invoke.
        CancelInvoke();
        print("destroyAllEnemiesOnScene :: CANCEL ALL INVOKES!!!");
    }

    public void enemyDestroyed(ENEMY_DIRECTIONS direction, GameObject enemy, int givePoints)
    {
        if (!endGame)
        {
            if (!aggressionMode)
            {
                // Combo and pitch build only outside aggression mode; with a pitch range of 1 to
                // 1.5 and a target of 10, each kill adds 0.05.
                destroyedEnemiesCombo++;
                hudScript.showLabelHits(destroyedEnemiesCombo, currentAggressionModeEnemyTarget);

                GameMainMusicManager.instance.changePitch(GameMainMusicManager.instance.getCurrentPitch() + CHANGE_MUSIC_PITCH_STEP);                
            }
            
            totalDestroyedEnemies++;
            // Reaching the target turns on aggression mode, and turnAggresionMode resets the combo
            // to 0.
            if (destroyedEnemiesCombo == currentAggressionModeEnemyTarget)
            {
                turnAggresionMode(true);
            }
            
            SoundManager.instance.playSound(SOUND_IDS.FISH_CUT_OUT_RANDOM);

            // The integer Range excludes its upper bound and returns 0 or 1, so a voice line plays
            // about half the time.
            int random = UnityEngine.Random.Range(0, 2);
            if (random > 0)
            {
                float currentPitch = GameMainMusicManager.instance.getCurrentPitch();

                if (!aggressionMode)
                {
                    // Splits the pitch range into thirds to choose a slow, medium or fast voice;
                    // with normal 1 and max 1.6 the thresholds are 0.2 and 0.4, so a pitch of 1.3
                    // (diff 0.3) picks medium.
                    float maxDiff = NinjaData.MAX_MUSIC_PITCH - NinjaData.NORMAL_MUSIC_PITCH;
                    float slices = 3;
                    float slowSlice = maxDiff / slices;
                    float fastSlice = maxDiff / slices * 2f;

                    float diff = currentPitch - NinjaData.NORMAL_MUSIC_PITCH;

                    //slow
                    if (diff <= slowSlice)
                    {
                        SoundManager.instance.playSound(SOUND_IDS.NINJA_SLOW_WORD_RANDOM, currentPitch);
                    }//medium
                    else if (diff > slowSlice && diff < fastSlice)
                    {
                        SoundManager.instance.playSound(SOUND_IDS.NINJA_MEDIUM_WORD_RANDOM, currentPitch);
                    }//fast
                    else if (diff >= fastSlice)
                    {
                        SoundManager.instance.playSound(SOUND_IDS.NINJA_FAST_WORD_RANDOM, currentPitch);
                    }
                }
                else
                {
                    SoundManager.instance.playSound(SOUND_IDS.NINJA_FAST_WORD_RANDOM, currentPitch);
                }
            }            

            // In aggression mode, points are scaled by the multiplier and truncated to an int.
            setPoints((aggressionMode) ? (int)(givePoints * currentAggressionModePointsMultiplier) : givePoints);
        }

        // Removal happens even after the game has ended, so the lists always drop destroyed
        // enemies.
        removeEnemyFromDirectionList(direction, enemy);
    }
    
    /// <summary>
    /// Called with true when the combo reaches the target, and with false by the iTween callback
    /// that changedAggressionMode sets up.
    /// </summary>
    private void turnAggresionMode(bool state)
    {
        print("=== TURN AGGRESION MODE :: STATE (" + state + ")");
        aggressionMode = state;

        Time.timeScale = (state) ? NinjaData.AGGRESION_MODE_TIME_SCALE : NORMAL_MODE_TIME_SCALE;
        GameMainMusicManager.instance.changePitch((state) ? NinjaData.AGGRESION_MODE_MUSIC_PITCH : NinjaData.NORMAL_MUSIC_PITCH);
        
        if (state)
        {
            aggressionModeCounter++;
            destroyedEnemiesCombo = 0;
        }

        // From the second activation on, leaving aggression mode raises the target and recomputes
        // the pitch step; for example, a target of 10 with a multiplier of 2 becomes 20 and the
        // step halves.
        if (!state && aggressionModeCounter > 1)
        {
            updateAggressionModeSettings();
            //calculate music pitch step
            calculateMusicPitchStep();
        }

        if (state)
        {
            //tween red flag
            hudScript.createRedCover();
            changedAggressionMode();
            //add more points to each hit
            currentAggressionModePointsMultiplier *= NinjaData.AGGRESION_MODE_MULTIPLIER;
        }
        else
        {
            hudScript.destroyRedCover();
        }
    }

    private void updateAggressionModeSettings()
    {
        // The multiplier is cast to int before use; 2.0 doubles the target, and 1.5 leaves it
        // unchanged.
        currentAggressionModeEnemyTarget *= (int)NinjaData.AGGRESION_MODE_MULTIPLIER;
    }
    
    public void changedAggressionMode()
    {
        // A MoveTo on the player acts as a timer: after AGGRESION_MODE_DURATION_TIME it calls
        // turnAggresionMode(false).
        iTween.MoveTo(playerAnimations.gameObject, new Hashtable { { "time", NinjaData.AGGRESION_MODE_DURATION_TIME }, { "oncomplete", "turnAggresionMode" }, { "oncompletetarget", this.gameObject }, { "oncompleteparams", false } });
    }

    private ENEMY_DIRECTIONS getEmptyRandomPath(List<ENEMY_DIRECTIONS> directions)
    {       
        List<ENEMY_DIRECTIONS> newDirections = ramdomizeListDirections(directions);
        // The shuffle reorders the caller's list in place; the list must not be empty.
        return newDirections[0];
    }

    public List<ENEMY_DIRECTIONS> ramdomizeListDirections(List<ENEMY_DIRECTIONS> arr)
    {
        // From the last position down to 1, each element is swapped with a random index from the
        // whole list; the int Range excludes its upper bound.
        for (int i = arr.Count - 1; i > 0; i--)
        {
            int n = UnityEngine.Random.Range(0, arr.Count);
            ENEMY_DIRECTIONS temp = arr[i];
            arr[i] = arr[n];
            arr[n] = temp;
        }

        return arr;
    }

    public string getRandomListStringsIndex(List<string> list)
    {
        // Same in-place shuffle as ramdomizeListDirections, returning the first string; an empty
        // list throws when index 0 is read.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int n = UnityEngine.Random.Range(0, list.Count);
            string temp = list[i];
            list[i] = list[n];
            list[n] = temp;
        }

        return list[0];
    }

    public void ninjaTakeAPunch(Vector3 position, int dagame)
    {
        // Damage applies only while the ninja is alive, but the hit effect below is spawned every
        // time.
        if (currentNinjaHealth > 0f)
        {
            // setNinjaHealth clamps at 0, so overkill still lands exactly on 0 for the death
            // check; for example, 10 health and 25 damage gives 0.
            setNinjaHealth(currentNinjaHealth - dagame);

            //ninja take damage animation
            string animationName = NinjaAbilities.getNinjaMotion(NINJA_MOTION.TAKE_DAMAGE_ANIMATION);
            playerAnimations[animationName].speed = getNinjaAnimationsSpeed();
            playerAnimations[animationName].layer = 2;
            playerAnimations.CrossFade(animationName, .3f);

            //break combo right after getting a hit
            destroyedEnemiesCombo = 0;
			
			//set normal pitch after losing hp
            if(!aggressionMode)
            {
           	 	GameMainMusicManager.instance.changePitch(NinjaData.NORMAL_MUSIC_PITCH);
            }
        }
        
        GameObject hitEffect = Instantiate(takeAHitEffect, position, Quaternion.identity) as GameObject;
        
        //kill ninja
        if (currentNinjaHealth == 0f && !endGame)
        {
            endGame = true;

            playerAnimations.Stop();
            SoundManager.instance.playSound(SOUND_IDS.NINJA_DIE);
            
            string animationName = NinjaAbilities.getNinjaMotion(NINJA_MOTION.DIE_ANIMATION);
            // Clamp holds the last frame of the die clip.
            playerAnimations[animationName].wrapMode = WrapMode.Clamp;
            playerAnimations[animationName].speed = getNinjaAnimationsSpeed();
            playerAnimations[animationName].layer = 1;

            playerAnimations.Play(animationName);

            // Runs after endGame is set so these enemies give no points; it cancels all invokes,
            // so showResultScreen is scheduled after it.
            destroyAllEnemiesOnScene();
            
            currentGameState = GameStates.RESULT_SCREEN;
            
            Invoke("showResultScreen", 1f);
        }

        // A 1 s MoveTo acts as a timer that hands the effect to destroyHitEffect.
        iTween.MoveTo(hitEffect, new Hashtable { { "time", 1f }, { "oncomplete", "destroyHitEffect" }, { "oncompletetarget", this.gameObject }, { "oncompleteparams", hitEffect } });
    }
        
	public void destroyHitEffect(GameObject hitEffect)
	{
        Destroy(hitEffect);
    }

    public void showResultScreen()
    {        
        GameMainMusicManager.instance.tweenVolumeTo(PAUSE_MUSIC_VOLUME, 1f);

        // The time is read before the clock stops; the multiplier shows aggression activations,
        // for example "x3".
        Hashtable ht = new Hashtable() { { "totalPoints", totalPoints }, 
                                         { "totalTime", clock.getTime() }, 
                                         { "totalDestroyedEnemies", totalDestroyedEnemies }, 
                                         { "multiplier", "x" + aggressionModeCounter } 
                                        };


        clock.stopClock();
        hudScript.tweenHudElementsAlpha(0f);
        PopupManager.instance.showResultScreenPopup(ht);
    }

    public void setPoints(int addPoints)
    {
        // Adds to the total rather than setting it; passing 0 only refreshes the text.
        totalPoints += addPoints;
        totalPointsText.Text = totalPoints.ToString();
    }

    public void setNinjaHealth(float health)
    {
        currentNinjaHealth = health;

        if (currentNinjaHealth < 0f)
        {
            currentNinjaHealth = 0f;
        }

        if (currentNinjaHealth > 100f)
        {
            currentNinjaHealth = 100f;
        }

        // The health bar's x scale is the fraction of 100, tweened over 0.5 s; for example, 75
        // health gives 0.75.
        float health2set = currentNinjaHealth / 100f;
        iTween.ScaleTo(healthBar, iTween.Hash("time", 0.5f, "x", health2set));
    }

    private void calculateMusicPitchStep()
    {
        // With normal pitch 1, max 1.5 and a target of 10, the step is 0.05, so the pitch reaches
        // max exactly at the target combo.
        CHANGE_MUSIC_PITCH_STEP = (NinjaData.MAX_MUSIC_PITCH - NinjaData.NORMAL_MUSIC_PITCH) / currentAggressionModeEnemyTarget;        
    }

    private float getNinjaAnimationsSpeed()
    {
        return (!aggressionMode) ? NinjaData.NORMAL_MODE_NINJA_ANIMATIONS_SPEED : NinjaData.AGGRESSION_MODE_NINJA_ANIMATIONS_SPEED;
    }
    
    void OnDestroy()
    {
        // Stops a level-complete coroutine that is still waiting.
        StopAllCoroutines();
    }

    void Update()
    {
        // Escape or Menu acts as a back key: it quits from the menu, pauses during play, resumes
        // from pause and returns to the menu from the result screen.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu))
        {
            if(currentGameState == GameStates.MAIN_MENU)
            {
                Application.Quit();
            }
            else if(currentGameState == GameStates.IN_GAME)
            {
                pauseGame(true);
            }
            else if(currentGameState == GameStates.PAUSED)
            {
                PopupManager.instance.clearMessages();
                pauseGame(false);                
            }
            else if(currentGameState == GameStates.RESULT_SCREEN)
            {
                PopupManager.instance.clearMessages();
                showMainMenu();
            }
        }
    }
    
    public void OnApplicationPause(bool pauseState)
    {
        // Moving to the background pauses only during play; returning leaves the game paused.
        if (pauseState)
        {
            if (currentGameState == GameStates.IN_GAME)
            {
                pauseGame(true);
            }
        }
        else
        {            
        }
    }
    
    public void setWaveNumber(int waveNumber)
    {
        // The HUD shows a 1-based wave number along with the total wave count.
        hudScript.setCurrentWave(waveNumber + 1, NinjaData.enemyWavesList.Count);
    }
    
    public void setCurrentLevel(int level)
    {
        // Shows the currentLevel field rather than the argument; every call in this class passes
        // currentLevel.
        hudScript.setCurrentLevel(currentLevel);
    }
}
