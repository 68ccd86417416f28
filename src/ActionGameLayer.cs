/*
 * Runs the dodging game loop. Start sizes the hero hitbox to a seventh of the screen width, using
 * two UI corner markers. While the shared ActionGameUI.currentState is Playing, Update advances a
 * level timer, rolls enemy spawns and adds auroras. SpawnPortal builds each enemy as a portal plus
 * a disabled DogeEnemy that the portal holds; enemy speed rises by level, and the pattern methods
 * queue many portals with staggered delays. A fatal hit sets Loser, which resets after two
 * seconds; reaching level 100 sets Winner, which launches fireworks until WinningSequenceComplete
 * resets the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionGameLayer : MonoBehaviour
{
    public Rect screenBounds;
    public Rect dogeMovementBounds;
    public Camera mainCamera;
    public ActionGameUI actionGameUI;
    public DogeHeroHitBox dogeHeroHb;
    public GameObject spawnPoolGO;
    public GameObject enemyPoolGO;
    public Earf earf;
    public ParticleSystem[] twinkleSystems;

    public int currentLevel = 1;
    /// <summary>
    /// Added to a base of two seconds per level: level 1 lasts 2.04356 s and level 99 lasts about
    /// 6.31 s.
    /// </summary>
    private float timeStepPerLevel = 0.04356f;
    public float dogeScale = 1.0f;

    /// <summary>
    /// Paired by index with flyingTextMods; SpawnFlyingText shows the text of the largest modulus
    /// that divides the level.
    /// </summary>
    private string[] flyingTexts = { "much progress", "such great", "very wow", "so impress", "much amaze", "very win"};
    private List<int> flyingTextMods = new List<int> { 5, 10, 15, 20, 50, 100};

    // scaled shit for other resolutions
    private int levelRandy;
    /// <summary>
    /// Set in Start and applied to the hitbox, portals, enemies and health items so they keep the
    /// same proportion to the screen width.
    /// </summary>
    public float scaleToMake1To7;

    // doge hb default size
    public Vector3 desiredDogeHbSize;
    public Vector3 dogeRevertLocalScale;

    private float elapsedLevelTime = 0.0f;
    private float elapsedSpawnTime = 0.0f;
    /// <summary>
    /// Seconds between spawn rolls is spawnStepStart + spawnStepRate * level: 0.995 s at level 1
    /// and 0.505 s at level 99.
    /// </summary>
    private float spawnStepStart = 1.0f;
    private float spawnStepRate = -0.005f;
    private float graceSpawnElapsed = 0.0f;
    /// <summary>
    /// Set by the pattern spawners so no new roll happens until their staggered portals have
    /// appeared, plus a margin.
    /// </summary>
    private float graceSpawnThresh;

    private float dogeDeathElapsed;
    /// <summary>
    /// Seconds spent in the Loser state before ResetGame runs.
    /// </summary>
    private float dogeDeathThresh = 2.0f;
    private float elapsedWinTime;
    private float winTimeThresh = 1.0f;
    private float elapsedAurTime;
    /// <summary>
    /// Every six seconds an aurora may be spawned.
    /// </summary>
    private float aurTimeThresh = 6.0f;

    /// <summary>
    /// Hitbox scale after Start's resize, restored by ResetGame after PlayerWins overrides it.
    /// </summary>
    private Vector3 desiredDogeHbScale;

    /// <summary>
    /// Increments for each enemy's sorting order so later enemies draw on top; it wraps to 0 after
    /// passing 3000.
    /// </summary>
    public int stupidAssCounter = 0;

    public void OnDisable()
    {
        // Removes leftover flying texts by their clone name so they don't remain when the layer is
        // shown again; the hero also goes back to the Empty animation and a white tint.
        foreach (Transform go in GetComponentsInChildren<Transform>())
        {
            if (go != null && go.name == "FlyingText(Clone)")
            {
                Destroy(go.gameObject);
            }
        }
        dogeHeroHb.dogeHero.GetComponent<Animator>().Play("Empty");
        dogeHeroHb.dogeHero.sr.color = Color.white;
    }

    // Use this for initialization
    void Start ()
    {
        // set up screen bounds and doge movement area
        Vector3 tempMin = mainCamera.ScreenToWorldPoint(actionGameUI.botLeftGo.transform.position);
        Vector3 tempMax = mainCamera.ScreenToWorldPoint(actionGameUI.topRightGo.transform.position);
        screenBounds.Set(tempMin.x, tempMin.y, (tempMax.x - tempMin.x), (tempMax.y - tempMin.y));

        // set scales so that doge becomes 1/7th of screen width
        float currentScaledDogeMin = dogeHeroHb.dogeHero.gameObject.GetComponent<SpriteRenderer>().bounds.size.x;
        // Example: a screen 14 units wide and a hero sprite 1 unit wide give unitScale 14 and
        // scaleToMake1To7 2.
        float unitScale = screenBounds.size.x / currentScaledDogeMin;
        scaleToMake1To7 = unitScale / 7.0f;
        dogeHeroHb.tranny.localScale = new Vector3(dogeHeroHb.tranny.localScale.x * scaleToMake1To7, dogeHeroHb.tranny.localScale.y * scaleToMake1To7, dogeHeroHb.tranny.localScale.z*scaleToMake1To7);
        

        desiredDogeHbScale = dogeHeroHb.tranny.localScale;

        // save hero scale to revert back after chaing color
        dogeRevertLocalScale = dogeHeroHb.dogeHero.transform.localScale;

        // movement bounds
        float dogeHeight = dogeHeroHb.dogeHero.gameObject.GetComponent<SpriteRenderer>().bounds.size.y;
        Bounds dogeHbBounds = dogeHeroHb.gameObject.GetComponent<SpriteRenderer>().bounds;
        // The rect starts one hitbox half extent inside the bottom-left corner; its width shrinks
        // by the full hitbox width and its height by the hero sprite height.
        float hbVertLimit = screenBounds.y + dogeHbBounds.extents.y;
        float horizontalLimit = screenBounds.x + dogeHbBounds.extents.x;
        dogeMovementBounds = new Rect(horizontalLimit, hbVertLimit, screenBounds.size.x - dogeHbBounds.size.x, screenBounds.size.y - dogeHeight);

        // scale particle systems
        ParticleSystem.ShapeModule ism = twinkleSystems[0].shape;
        ism.scale = new Vector3(screenBounds.size.x, screenBounds.size.y, ism.scale.z);

        ParticleSystem.ShapeModule ism2 = twinkleSystems[2].shape;
        ism2.scale = new Vector3(screenBounds.size.x, screenBounds.size.y, ism2.scale.z);
    }

    private float CurrentLevelDuration()
    {
        return 2.0f + currentLevel * timeStepPerLevel;
    }

    public void DogeDragStarted()
    {
        // Only a drag from the Virgin state starts play; a drag while Playing changes nothing
        // here.
        if(ActionGameUI.currentState == ActionGameUI.ActionGameState.Virgin)
        {
            actionGameUI.descriptionText.SetActive(false); // turn off description text
            ActionGameUI.currentState = ActionGameUI.ActionGameState.Playing;
            SetupLevelParticles(); // turn on twinklings
        }
    }

    public void DogeGotHurt()
    {
        // The hearts update before the zero-health check, so the display is right even on the
        // fatal hit.
        actionGameUI.OnDogeOuch();
        if(dogeHeroHb.dogeHero.currentHealth == 0)
        {
            // died
            ActionGameUI.currentState = ActionGameUI.ActionGameState.Loser;
            dogeHeroHb.dogeHero.GetComponent<Animator>().Play("HeroDogeDie");
            // Spawns are cleared at once so nothing keeps moving during the death wait in Update.
            DestroyAllObjects();
            for (int i = 0; i < twinkleSystems.Length; ++i)
            {
                twinkleSystems[i].Stop();
            }
        } else
        {
            dogeHeroHb.dogeHero.GetComponent<Animator>().Play("DogeHeroPulse");
        }

    }

    // end of game deaths/victories
    private void DestroyAllObjects()
    {
        // GetComponentsInChildren includes the pool's own transform, so the name check keeps the
        // pool object and destroys only its children.
        foreach (Transform go in spawnPoolGO.GetComponentsInChildren<Transform>())
        {
            if(go.name != "SpawnPool")
                Destroy(go.gameObject);
        }
        foreach (Transform go in enemyPoolGO.GetComponentsInChildren<Transform>())
        {
            if(go.name != "EnemyPool")
                Destroy(go.gameObject);
        }
    }

    void Update()
    {
        if(ActionGameUI.currentState == ActionGameUI.ActionGameState.Playing)
        {
            elapsedLevelTime += Time.deltaTime;
            // Passing the duration restarts the timer from zero, and any overshoot is dropped.
            // levelRandy is rolled after AdvanceLevel, so the new level's spawns use it.
            if (elapsedLevelTime > CurrentLevelDuration())
            {
                elapsedLevelTime = 0.0f;
                AdvanceLevel();
                levelRandy = UnityEngine.Random.Range(0, 100);
            }

            elapsedSpawnTime += Time.deltaTime;
            float spawnStep = spawnStepStart + spawnStepRate * currentLevel;
            graceSpawnElapsed += Time.deltaTime;
            // A roll needs both the per-level step and the last pattern's grace period to have
            // passed; only the step timer restarts here.
            if (elapsedSpawnTime > spawnStep && graceSpawnElapsed > graceSpawnThresh)
            {
                elapsedSpawnTime = 0.0f;
                RollForEnemySpawn();
            }

            elapsedAurTime += Time.deltaTime;
            if (elapsedAurTime > aurTimeThresh)
            {
                elapsedAurTime = 0.0f;
                // Random.Range with int arguments excludes the upper bound, so only 2 passes: one
                // chance in three every six seconds.
                if ((UnityEngine.Random.Range(0, 3)) > 1)
                {
                    SpawnAurora();
                }
            }
        } else if(ActionGameUI.currentState == ActionGameUI.ActionGameState.Loser)
        {
            dogeDeathElapsed += Time.deltaTime;
            if (dogeDeathElapsed > dogeDeathThresh)
            {
                // ResetGame sets the state back to Virgin and zeroes dogeDeathElapsed, so this
                // runs once per death.
                ResetGame();
            }
        } else if(ActionGameUI.currentState == ActionGameUI.ActionGameState.Winner)
        {
            elapsedWinTime += Time.deltaTime;
            if (elapsedWinTime > winTimeThresh)
            {
                elapsedWinTime = 0.0f;
                Transform go = Instantiate(Resources.Load<Transform>("Prefabs/Particles/FireWork"));
                // Each second in the Winner state, one firework appears at a random point within
                // half the screen size of the world origin, at z 10.
                go.position = new Vector3(UnityEngine.Random.Range(-screenBounds.width / 2.0f, screenBounds.width / 2.0f), UnityEngine.Random.Range(-screenBounds.height / 2.0f, screenBounds.height / 2.0f), 10.0f);
                go.SetParent(this.transform, true);
                go.GetComponent<ParticleSystem>().Play();
            }
        }
    }

    public void PlayerPressedPause()
    {
        // turn off controls
        dogeHeroHb.sr.color = new Color(0, 1, 0, 0.4f);
        for (int i = 0; i < twinkleSystems.Length; ++i)
        {
            twinkleSystems[i].Pause();
        }
    }

    // leveling stuff
    public void AdvanceLevel()
    {
        // The high score is recorded after the increment, so it stores the level just reached.
        currentLevel++;
        actionGameUI.RecordHighScore();
        // Health pickups come at levels 12, 24, 36, 48, 60, 72, 84 and 96.
        if (currentLevel%12 == 0)
        {
            SpawnHealth();
        }
        SetupLevelParticles();
        SpawnFlyingText();
        actionGameUI.UpdateLevelText();
        // PlayerWins sets the Winner state, so Update stops timing levels and rolling spawns.
        if(currentLevel == 100)
            PlayerWins();
    }

    public void PlayerWins()
    {
        foreach (Transform go in enemyPoolGO.GetComponentsInChildren<Transform>())
        {
            // Fireworks are placed at each enemy's position before DestroyAllObjects removes the
            // enemies.
            if (go.name != "EnemyPool")
            {
                Transform fw = Instantiate(Resources.Load<Transform>("Prefabs/Particles/FireWork"));
                fw.position = go.position;
                fw.SetParent(this.transform, true);
                fw.GetComponent<ParticleSystem>().Play();
            }
        }
        DestroyAllObjects();
        dogeHeroHb.tranny.localPosition = Vector3.zero;
        // Fixed hitbox scale for the victory sequence; ResetGame restores desiredDogeHbScale.
        dogeHeroHb.tranny.localScale = new Vector3(.989f, 2.3761f, .4f);
        earf.PlayVictoryAnimation();
        actionGameUI.gameObject.SetActive(false);

        // play happy audio
        this.GetComponent<AudioSource>().Play();

        // Switching to Winner makes Update launch a random firework every second.
        ActionGameUI.currentState = ActionGameUI.ActionGameState.Winner;
    }

    public void WinningSequenceComplete()
    {
        for (int i = 0; i < twinkleSystems.Length; ++i)
        {
            twinkleSystems[i].Stop();
        }

        DestroyAllObjects();
        // ResetGame returns the state to Virgin, which stops the fireworks; then the UI that
        // PlayerWins hid comes back with the congrats panel.
        ResetGame();
        actionGameUI.gameObject.SetActive(true);
        actionGameUI.ShowCongratsScreen();
    }

    public void ResetGame()
    {
        dogeHeroHb.tranny.localPosition = Vector3.zero; // position back to origin (center of screen)
        dogeHeroHb.dogeHero.transform.localScale = dogeRevertLocalScale;
        dogeHeroHb.dogeHero.sr.color = Color.white;
        // Three health points match the three hearts restored below.
        dogeHeroHb.dogeHero.currentHealth = 3;
        dogeHeroHb.tranny.localScale = desiredDogeHbScale;
        dogeHeroHb.gameObject.SetActive(true);

        actionGameUI.heartContainer.IncreaseHeartCount(3);

        // Virgin waits for DogeDragStarted, so spawning only resumes after the player drags again.
        ActionGameUI.currentState = ActionGameUI.ActionGameState.Virgin;
        dogeHeroHb.sr.color = new Color(0, 1, 0, 0.4f);

        // respawn the doge stuff
        actionGameUI.descriptionText.SetActive(true);
        graceSpawnElapsed = 0.0f;
        elapsedLevelTime = 0.0f;
        elapsedSpawnTime = 0.0f;
        dogeDeathElapsed = 0.0f;
        currentLevel = 1;
        actionGameUI.UpdateLevelText();
        dogeHeroHb.dogeHero.GetComponent<Animator>().Play("Empty");
        this.GetComponent<AudioSource>().Stop();
    }

    // modulating particles
    private void SetupLevelParticles()
    {
        // Exactly one twinkle system emits in each band of 25 levels, and the others get a zero
        // rate. The first band uses the level as the rate (level 10 gives 10), the second starts
        // at 10 (level 30 gives 20), and the last two start at 5 and add 2 per level (level 60
        // gives 25).
        if (currentLevel < 25)
        {
            for (int i = 0; i < twinkleSystems.Length; ++i)
            {
                if (i == 0)
                {
                    ParticleSystem.EmissionModule em = twinkleSystems[i].emission;
                    em.rateOverTime = currentLevel;
                    twinkleSystems[i].Play();
                }
                else
                {
                    ParticleSystem.EmissionModule em = twinkleSystems[i].emission;
                    em.rateOverTime = 0.0f;
                }
            }
        }
        else if (currentLevel < 50)
        {
            for (int i = 0; i < twinkleSystems.Length; ++i)
            {
                if (i == 1)
                {
                    ParticleSystem.EmissionModule em = twinkleSystems[i].emission;
                    em.rateOverTime = 10 + (currentLevel - 25) * 2;
                    twinkleSystems[i].Play();
                }
                else
                {
                    ParticleSystem.EmissionModule em = twinkleSystems[i].emission;
                    em.rateOverTime = 0.0f;
                }
            }
        }
        else if (currentLevel < 75)
        {
            for (int i = 0; i < twinkleSystems.Length; ++i)
            {
                if (i == 2)
                {
                    ParticleSystem.EmissionModule em = twinkleSystems[i].emission;
                    em.rateOverTime = 5 + (currentLevel - 50) * 2;
                    twinkleSystems[i].Play();
                }
                else
                {
                    ParticleSystem.EmissionModule em = twinkleSystems[i].emission;
                    em.rateOverTime = 0.0f;
                }
            }
        } else
        {
            for (int i = 0; i < twinkleSystems.Length; ++i)
            {
                if (i == 3)
                {
                    ParticleSystem.EmissionModule em = twinkleSystems[i].emission;
                    em.rateOverTime = 5 + (currentLevel - 75) * 2;
                    twinkleSystems[i].Play();
                }
                else
                {
                    ParticleSystem.EmissionModule em = twinkleSystems[i].emission;
                    em.rateOverTime = 0.0f;
                }
            }
        }
    }

    public void SpawnHealth()
    {
        // lifted from spawn portal
        Transform enemy = Instantiate(Resources.Load<Transform>("Prefabs/DogeItemHealth"));
        // Scaled like the portals, then placed on the bottom edge at a random x kept halfWidth
        // inside each side.
        enemy.localScale = new Vector3(enemy.localScale.x * scaleToMake1To7, enemy.localScale.y * scaleToMake1To7, enemy.localScale.z * scaleToMake1To7);
        enemy.SetParent(enemyPoolGO.transform, false);
        float halfWidth = 0.75f * scaleToMake1To7;
        float portalX = UnityEngine.Random.Range(screenBounds.x + halfWidth, screenBounds.x + screenBounds.width - halfWidth);
        enemy.position = new Vector3(portalX, screenBounds.y, enemy.position.z);
    }

    public void SpawnFlyingText()
    {
        // The default is "wow" or an empty text on a coin flip. Searching from the largest modulus
        // down lets rarer milestones win: level 100 shows "very win", and level 30 shows "very
        // wow" from 15.
        string message = UnityEngine.Random.Range(0, 2) == 1 ? "wow" : string.Empty;
        for (int i = flyingTextMods.Count - 1; i >= 0; --i)
        {
            if (currentLevel % flyingTextMods[i] == 0)
            {
                message = flyingTexts[i];
                break;
            }
        }
        GameObject ft = Instantiate(Resources.Load<GameObject>("Prefabs/FlyingText"));
        ft.GetComponent<FlyingText>().text.text = message;
        ft.GetComponent<Transform>().SetParent(this.transform, false);
    }

    public void SpawnAurora()
    {
        Transform aurora = Instantiate(Resources.Load<Transform>("Prefabs/Particles/Aurora"));
        // Kept within 40% of the screen size around the origin at z 10; it sits under the spawn
        // pool, so DestroyAllObjects clears it.
        aurora.position = new Vector3(UnityEngine.Random.Range(-0.4f * screenBounds.width, 0.4f * screenBounds.width), UnityEngine.Random.Range(-0.4f * screenBounds.height, 0.4f * screenBounds.height), 10.0f);
        aurora.SetParent(spawnPoolGO.transform, true);
    }

    // portal spawning logic
    //"automatic" difficulty level progression
    //speed goes from fitheight/5 to half screen in 100 levels
    public void SpawnBluePortal(float delay = 0.0f, Vector3 positionToAvoid = new Vector3())
    {
        // Example with a screen height of 10: min 2, max 5 and rate 0.03, so level 1 gives 2.03
        // and level 100 gives 5.
        float minSpeed = screenBounds.height / 5.0f;
        float maxSpeed = screenBounds.height / 2.0f;
        float rate = (maxSpeed - minSpeed) / 100;
        float speed = minSpeed + currentLevel * rate;
        SpawnPortal("SpawnPortalBlue", speed, delay, positionToAvoid);
    }

    // speed goes from fitHeight/4 to 0.7 screen height in 100 levels
    public void SpawnYellowPortal(float delay = 0.0f, float? explicitX = null)
    {
        float minSpeed = screenBounds.height / 4.0f;
        float maxSpeed = screenBounds.height * 0.7f;
        float rate = (maxSpeed - minSpeed) / 100;
        float speed = minSpeed + currentLevel * rate;
        // explicitX is passed by name and no avoid position is given, so yellow portals never
        // avoid a point.
        SpawnPortal("SpawnPortalYellow", speed, delay, explicitX:explicitX);
    }

    // speed goes from fitHeight/3 to 0.9 screen height in 100 levels
    public void SpawnRedPortal(float delay = 0.0f, Vector3 positionToAvoid = new Vector3(), float? explicitX = null)
    {
        float minSpeed = screenBounds.height / 3.0f;
        float maxSpeed = screenBounds.height * 0.9f;
        float rate = (maxSpeed - minSpeed) / 100;
        float speed = minSpeed + currentLevel * rate;
        SpawnPortal("SpawnPortalRed", speed, delay, positionToAvoid, explicitX);
    }

    // level 15 wall
    public void SpawnBlueWall()
    {
        // portal to avoid to make things interesting
        Vector3 posToAvoid = new Vector3(UnityEngine.Random.Range(dogeMovementBounds.x, dogeMovementBounds.x + dogeMovementBounds.width), 0.0f, 1.2f);
        // SpawnPortal reads the z of posToAvoid as the gap width in halfWidths, 1.2 here. Level 15
        // gives 35 portals 0.03 s apart, about 1.02 s in all, and a grace of 35 * 0.03 + 3 = 4.05
        // s.
        int bluePortalCount = 20 + currentLevel;
        for (int i = 0; i < bluePortalCount; ++i)
        {
            SpawnBluePortal(0.03f*i, posToAvoid);
        }

        graceSpawnThresh = bluePortalCount * 0.03f + 3.0f; // grace period goes longer for walls
        graceSpawnElapsed = 0.0f;
    }

    // level 30 yello portals shoot torwards center/from both sides fast
    public void SpawnYellowVs()
    {
        // The gap centre stays in the middle half of the movement area; both rows get explicit x
        // values, so its z is not used.
        Vector3 posToAvoid = new Vector3(UnityEngine.Random.Range(dogeMovementBounds.x + dogeMovementBounds.width / 4.0f, dogeMovementBounds.x + 3.0f*dogeMovementBounds.width / 4.0f), 0.0f, 0.0f);
        // Level 30 gives 10 portals per side, level 45 gives 11 and level 99 gives 16.
        int yellowPortalCount = 8 + currentLevel/12; // max should be 14-18
        float farThresh = posToAvoid.x - 3.0f * dogeMovementBounds.width / 4.0f;
        float closeThresh = posToAvoid.x - dogeHeroHb.sr.bounds.extents.x * 1.4f;
        // Each left portal steps from three quarters of the movement width away toward a stop 1.4
        // hitbox half-widths from the gap centre. The right side mirrors it, and each pair shares
        // a delay of 0.05 s per step.
        float step = (closeThresh-farThresh) / yellowPortalCount;
        float symFarThresh = posToAvoid.x + 3.0f * dogeMovementBounds.width / 4.0f;
        for(int i=0; i<yellowPortalCount; ++i)
        {
            float mixedInX = farThresh + i * step;
            float symMixedInX = symFarThresh - i * step;
            SpawnYellowPortal(0.05f * i, mixedInX);
            SpawnYellowPortal(0.05f * i, symMixedInX);
        }

        // Example: 10 portals per side give a grace of 10 * 0.05 + 1 = 1.5 s.
        graceSpawnThresh = yellowPortalCount * 0.05f + 1.0f;
        graceSpawnElapsed = 0.0f;
    }

    // firing sine towards player
    public void SpawnRedSin()
    {
        // The wave centre lies in the middle tenth of the movement area; a negative amplitude
        // mirrors the wave.
        Vector3 posOfDoom = new Vector3(UnityEngine.Random.Range(dogeMovementBounds.x + 0.45f*dogeMovementBounds.width, dogeMovementBounds.x + dogeMovementBounds.width*0.55f), 0.0f, 0.0f);
        float sinAmplitude = UnityEngine.Random.Range(-dogeMovementBounds.width * 0.4f, dogeMovementBounds.width * 0.4f);
        int redPortalCount = 30 + currentLevel;
        for (int i = 0; i < redPortalCount; ++i)
        {
            // i / count runs from 0 to just under 1, so the portals trace one full sine period.
            // Level 50 gives 80 portals 0.035 s apart and a grace of 80 * 0.035 + 1 = 3.8 s.
            float percStepIn = i / (float)redPortalCount;
            float x = posOfDoom.x + sinAmplitude * Mathf.Sin(percStepIn * Mathf.PI * 2.0f);
            // A z of 1.55 makes each point's avoided gap 1.55 halfWidths on each side.
            SpawnRedPortal(0.035f * i, new Vector3(x, posOfDoom.y, 1.55f));
        }

        graceSpawnThresh = redPortalCount * 0.035f + 1.0f;
        graceSpawnElapsed = 0.0f;
    }


    public void SpawnPortal(string prefabName, float speed, float delay = 0.0f, Vector3 positionToAvoid = new Vector3(), float? explicitX = null)
    {
        // create the portal
        Transform spawnPortalGo = Instantiate(Resources.Load<Transform>("Prefabs/" + prefabName));
        // Each portal and its enemy are scaled by scaleToMake1To7 so they stay in proportion to
        // the hero.
        spawnPortalGo.localScale = new Vector3(spawnPortalGo.localScale.x * scaleToMake1To7, spawnPortalGo.localScale.y * scaleToMake1To7, spawnPortalGo.localScale.z * scaleToMake1To7);
        spawnPortalGo.SetParent(spawnPoolGO.transform, false);

        // The random x stays halfWidth inside each screen edge.
        float halfWidth = 0.75f * scaleToMake1To7;
        float portalX = UnityEngine.Random.Range(screenBounds.x + halfWidth, screenBounds.x + screenBounds.width - halfWidth);
        
        // The default zero vector means no avoidance. Example with halfWidth 1.5 and z 1.2: the
        // gap is 1.8 on each side of x 0, so x -1 moves to -2.8 and x 0.5 moves to 2.3.
        if(positionToAvoid != new Vector3())
        {
            float leftDistToCenter = halfWidth * positionToAvoid.z;
            if(portalX > positionToAvoid.x - leftDistToCenter && portalX < positionToAvoid.x)
            {
                portalX -= leftDistToCenter;
            } else if(portalX < positionToAvoid.x + leftDistToCenter && portalX >= positionToAvoid.x)
            {
                portalX += leftDistToCenter;
            }
        }

        // setting explicit mixing position
        if (explicitX.HasValue)
        {
            portalX = explicitX.Value;
        }

        spawnPortalGo.position = new Vector3(portalX, screenBounds.y, spawnPortalGo.position.z);
        // The portal receives the delay and, at the end of this method, the enemy created below.
        spawnPortalGo.GetComponent<SpawnPortal>().delayInSeconds = delay;

        // create the spawn, disable
        Transform enemy = Instantiate(Resources.Load<Transform>("Prefabs/DogeEnemy"));
        enemy.localScale = new Vector3(enemy.localScale.x * scaleToMake1To7, enemy.localScale.y * scaleToMake1To7, enemy.localScale.z * scaleToMake1To7);
        enemy.SetParent(enemyPoolGO.transform, false);

        enemy.GetComponent<DogeEnemy>().speed = speed;
        // The enemy starts one hero height below the screen bottom, and its z grows with
        // elapsedLevelTime, so enemies spawned later in a level sit at a larger z.
        enemy.position = new Vector3(spawnPortalGo.position.x, screenBounds.y - dogeHeroHb.dogeHero.sr.bounds.size.y, dogeHeroHb.tranny.position.z + elapsedLevelTime);
        enemy.GetComponent<SpriteRenderer>().sortingOrder = ++stupidAssCounter;
        if (stupidAssCounter > 3000)
            stupidAssCounter = 0;
        // Left inactive and stored on the portal through dogeEnemyGo.
        enemy.gameObject.SetActive(false);
        spawnPortalGo.GetComponent<SpawnPortal>().dogeEnemyGo = enemy.gameObject;
    }

    private void RollForEnemySpawn()
    {
        // The chance to skip a roll falls with level: 0.198 at level 1 (about 80% spawn), 0.1 at
        // level 50 and 0.002 at level 99.
        float idleThresh = 0.2f - currentLevel * 0.002f;
        if (UnityEngine.Random.Range(0.0f, 1.0f) >= idleThresh)
        {
            // Up to level 50 a fixed table applies, with one-off patterns at exactly levels 15,
            // 30, 45 and 50.
            if (currentLevel < 10)
            {
                SpawnBluePortal();
            }
            else if (currentLevel < 15)
            {
                SpawnYellowPortal();
                SpawnYellowPortal();
            }
            else if (currentLevel == 15)
            {
                SpawnBlueWall();
            }
            else if (currentLevel < 25)
            {
                SpawnBluePortal();
            }
            else if (currentLevel < 30)
            {
                SpawnYellowPortal();
                SpawnYellowPortal();
            }
            else if (currentLevel == 30)
            {
                SpawnYellowVs();
            }
            else if (currentLevel < 40)
            {
                SpawnYellowPortal();
                SpawnYellowPortal();
            }
            else if (currentLevel < 45)
            {
                SpawnRedPortal();
                SpawnRedPortal();
                SpawnRedPortal();
            }
            else if (currentLevel == 45)
            {
                SpawnYellowVs();
            }
            else if (currentLevel < 50)
            {
                SpawnYellowPortal();
                SpawnYellowPortal();
            }
            else if (currentLevel == 50)
            {
                SpawnRedSin();
            }
            else if (levelRandy < 15)
            {
                SpawnRedSin();
            }
            else if (levelRandy < 17)
            {
                SpawnRedSin();
            }
            else if (levelRandy < 30)
            {
                SpawnYellowVs();
            }
            else if (levelRandy < 53)
            {
                SpawnBluePortal();
            }
            else if (levelRandy < 76)
            {
                SpawnYellowPortal();
                SpawnYellowPortal();
            }
            else
            {
                SpawnRedPortal();
                SpawnRedPortal();
                SpawnRedPortal();
            }
        }
    }
}
