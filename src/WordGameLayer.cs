/*
 * Plays a celebration effect in the word game that grows with the score passed in, loading
 * particle prefabs from Resources and parenting them under scene anchors. Each band of ten points
 * picks a different set of effects: imploding stars, then cloud plus implosion plus twinkle, then
 * three staggered fireworks, then dark cloud plus blue firework, then five staggered fireworks.
 * Rates, durations and sizes are set from the score before each system is played. Start must run
 * before SpawnParticles, because the firework bands read the anchor lists it builds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WordGameLayer : MonoBehaviour {
    public Camera RenderCam;
    public SpriteRenderer DogeBG;

    public Transform particleAnchor;
    public Transform AnchorLeftMid;
    public Transform AnchorBottomRight;
    public Transform AnchorBottomLeft;
    public Transform AnchorTopRight;
    public Transform AnchorTopLeft;
    public Transform AnchorRightMid;

    /// <summary>
    /// Exactly three anchors, so the 21–30 band puts one firework at each of them.
    /// </summary>
    private List<Transform> fireWorkLocations;
    /// <summary>
    /// Seven anchors; the band above 40 uses the first five after a shuffle, so two anchors stay
    /// empty each time.
    /// </summary>
    private List<Transform> longFireWorkLocations;

    public void Start()
    {
        // The lists are built here and not in field initialisers because the anchor Transforms are
        // assigned as serialized fields on the component.
        fireWorkLocations = new List<Transform>(new Transform[] {
            particleAnchor, AnchorLeftMid, AnchorBottomRight
        });
        longFireWorkLocations = new List<Transform>(new Transform[] {
            particleAnchor, AnchorLeftMid, AnchorBottomRight, AnchorBottomLeft, AnchorTopRight, AnchorTopLeft, AnchorRightMid
        });
    }

    /// <summary>
    /// Each call loads and instantiates fresh prefabs; nothing is cached or reused.
    /// </summary>
    public void SpawnParticles(int score)
    {
        // Score 5 gives an emission rate of 150 and a duration of 1.0 seconds.
        if (score <= 10) {
            var particlesPrefab = Resources.Load<GameObject>("Prefabs/Particles/ImplodingStar");
            var particlesGO = GameObject.Instantiate(particlesPrefab);
            // Passing false keeps the prefab's local position, so the effect sits relative to the
            // anchor.
            particlesGO.transform.SetParent(this.particleAnchor.transform, false);

            var particleSys = particlesGO.GetComponent<ParticleSystem>();
            // The emission and main modules are structs that write straight through to the
            // particle system, so setting them on the local copies changes the system.
            var emission = particleSys.emission;
            var main = particleSys.main;
            emission.rateOverTimeMultiplier = 30f * score;
            main.duration = 0.5f + 0.1f * (score);

            particleSys.Play();
        } else if (score <= 20) {
            var purpleCloudPrefab = Resources.Load<GameObject>("Prefabs/Particles/PurpleCloud");
            var purpleCloudGO = GameObject.Instantiate(purpleCloudPrefab);
            purpleCloudGO.transform.SetParent(this.particleAnchor.transform, false);
            var purpleCloudParticleSys = purpleCloudGO.GetComponent<ParticleSystem>();
            var purpleCloudEmission = purpleCloudParticleSys.emission;
            var purpleCloudMain = purpleCloudParticleSys.main;
            // Score 15 gives a cloud rate of 75, a duration of 1.0 and a size multiplier of 1.35.
            purpleCloudEmission.rateOverTimeMultiplier = 25f + (10f * (score - 10));
            purpleCloudMain.duration = 0.5f + 0.1f * (score - 10);
            purpleCloudMain.startSizeMultiplier = 1f + 0.07f * (score - 10);

            var implosionPrefab = Resources.Load<GameObject>("Prefabs/Particles/BlackImplosion");
            var implosionGO = GameObject.Instantiate(implosionPrefab);
            implosionGO.transform.SetParent(this.particleAnchor.transform, false);

            var implosionParticleSys = implosionGO.GetComponent<ParticleSystem>();
            var implosionEmission = implosionParticleSys.emission;
            var implosionMain = implosionParticleSys.main;

            // This rate scales with the full score rather than score minus 10, so score 15 gives
            // 300. Size is 0.4 + 0.03 × 5 = 0.55.
            implosionEmission.rateOverTimeMultiplier = 20f * score;
            implosionMain.duration = 0.5f + 0.1f * (score - 10);
            implosionMain.startSizeMultiplier = 0.4f + 0.03f * (score - 10);

            var twinkPrefab = Resources.Load<GameObject>("Prefabs/Particles/WordTwinkle");
            var twinkGO = GameObject.Instantiate(twinkPrefab);
            twinkGO.transform.SetParent(this.particleAnchor.transform, false);

            var twinkSys = twinkGO.GetComponent<ParticleSystem>();
            var twinkEmission = twinkSys.emission;
            // Score 15 gives 20 + 8 × 5 = 60.
            twinkEmission.rateOverTimeMultiplier = 20f + 8f * (score -10);

            purpleCloudParticleSys.Play();
            implosionParticleSys.Play();
            twinkSys.Play();
        } else if (score <= 30) {
            // The loop below reads indexes 0 to 2, so the list must still hold three entries after
            // the shuffle.
            fireWorkLocations = Doge.Utils.ShuffleList(fireWorkLocations);
            for (int i = 0; i < 3; i++) {
                var fireAnchor = fireWorkLocations[i];
                var fireWorkPrefab = Resources.Load<GameObject>("Prefabs/Particles/FireWork");
                var fireWorkPartGO = GameObject.Instantiate(fireWorkPrefab);
                fireWorkPartGO.transform.SetParent(fireAnchor, false);

                var partSys = fireWorkPartGO.GetComponent<ParticleSystem>();
                var em = partSys.emission;
                var main = partSys.main;
                // Score 25 gives a rate of 350 and a duration of 0.40.
                em.rateOverTimeMultiplier = 200f + (30f * (score - 20));
                main.duration = 0.35f + (0.01f * (score - 20));
                // Delays of 0, 0.35 and 0.7 seconds make the three bursts go off one after
                // another.
                main.startDelay = new ParticleSystem.MinMaxCurve(0.35f * i);

                partSys.Play();
            }
        } else if (score <= 40) {
            var darkCloudPrefab = Resources.Load<GameObject>("Prefabs/Particles/DarkCloud");
            var darkCloudGO = GameObject.Instantiate(darkCloudPrefab);
            darkCloudGO.transform.SetParent(this.particleAnchor.transform, false);

            var darkCloudParticleSys = darkCloudGO.GetComponent<ParticleSystem>();
            var darkCloudEmission = darkCloudParticleSys.emission;
            var darkCloudMain = darkCloudParticleSys.main;
            // Score 35 gives a size of 3.28.
            darkCloudMain.startSizeMultiplier = 2.93f + 0.07f * (score - 30);
            darkCloudParticleSys.Play();

            var blueFireWorkPrefab = Resources.Load<GameObject>("Prefabs/Particles/BlueFireWork");
            var blueFireWorkGO = GameObject.Instantiate(blueFireWorkPrefab);
            blueFireWorkGO.transform.SetParent(this.particleAnchor.transform, false);

            var blueFireWorkParticleSys = blueFireWorkGO.GetComponent<ParticleSystem>();
            var blueFireWorkEmission = blueFireWorkParticleSys.emission;
            var blueFireWorkMain = blueFireWorkParticleSys.main;

            // Score 35 gives a rate of 300, a duration of 1.0 and a size of 0.65.
            blueFireWorkEmission.rateOverTimeMultiplier = 200 + 20 * (score - 30);
            blueFireWorkMain.duration = 0.5f + 0.1f * (score - 30);
            blueFireWorkMain.startSizeMultiplier = 0.5f + 0.03f * (score - 30);

            blueFireWorkParticleSys.Play();
        } else {
            longFireWorkLocations = Doge.Utils.ShuffleList(longFireWorkLocations);
            // The clamp caps the effect: any score from 55 upward gives workScore 15, a rate of
            // 650 and a duration of 0.5. Score 41 gives 1.
            var workScore = Mathf.Clamp(score, 41, 55) - 40;
            for (int i = 0; i < 5; i++) {
                var fireAnchor = longFireWorkLocations[i];
                var fireWorkPrefab = Resources.Load<GameObject>("Prefabs/Particles/FireWork");
                var fireWorkPartGO = GameObject.Instantiate(fireWorkPrefab);
                fireWorkPartGO.transform.SetParent(fireAnchor, false);

                var partSys = fireWorkPartGO.GetComponent<ParticleSystem>();
                var em = partSys.emission;
                var main = partSys.main;
                em.rateOverTimeMultiplier = 200f + (30f * workScore);
                main.duration = 0.35f + (0.01f * workScore);
                // Delays of 0, 0.3, 0.6, 0.9 and 1.2 seconds stagger the five bursts.
                main.startDelay = new ParticleSystem.MinMaxCurve(0.3f * i);

                partSys.Play();
            }
        }
    }
}
