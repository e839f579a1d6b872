/*
 * Storm weather. Applying it starts the rain particles, ramps their emission toward rainEmiss and
 * runs a loop that spawns lightning at random intervals. Cancelling clears isActive, which ends
 * the lightning loop. It also ramps the rain down to a rate of 1 and then stops it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game3
{

    public class Storm : Weather
    {
        bool isActive;
        public ParticleSystem rain;
        public float rainEmiss;
        public float lightDelayMin;
        public float lightDelayMax;
        public Canvas lightningPrefab;

        float lightLastTime;
        /// <summary>
        /// Handles to the running stop and lightning coroutines, kept so that Apply can end them.
        /// </summary>
        Coroutine stopping, storming;

        /// <summary>
        /// A stop or lightning loop left from a Cancel moments before is ended first, so it can't
        /// stop this rain or run beside the new loop.
        /// </summary>
        public override void Apply()
        {
            isActive = true;
            if (stopping != null) StopCoroutine(stopping);
            if (storming != null) StopCoroutine(storming);
            StartCoroutine(ItsRain());
            storming = StartCoroutine(ItsStorm());
        }

        public override void Cancel()
        {
            isActive = false;
            stopping = StartCoroutine(StopRain());
        }

        IEnumerator ItsRain()
        {
            rain.Play();
            var em = rain.emission;

            for (int i = 0; i < 100; i++)
            {
                yield return new WaitForSeconds(0.1f);
                // Each 0.1 s step closes 3.3% of the remaining gap to rainEmiss. Starting from 0,
                // the rate reaches about 96.5% of rainEmiss after 100 steps (10 s), since
                // 0.967^100 ≈ 0.035. The line after the loop then sets the rate exactly.
                em.rateOverTime = Mathf.Lerp(em.rateOverTime.constant, rainEmiss, 0.033f);
            }
            em.rateOverTime = rainEmiss;
        }

        IEnumerator StopRain()
        {
            var em = rain.emission;

            for (int i = 0; i < 50; i++)
            {
                yield return new WaitForSeconds(0.1f);
                // Each step closes a tenth of the gap to 1. After 50 steps (5 s) about 0.5% of the
                // starting gap remains (0.9^50 ≈ 0.005), then the rate is set to 1 and the rain
                // stops.
                em.rateOverTime = Mathf.Lerp(em.rateOverTime.constant, 1, 1.0f / 10.0f);
            }
            em.rateOverTime = 1;

            rain.Stop();
        }

        IEnumerator ItsStorm()
        {
            // timer starts at 0, so the first lightning spawns on the first frame after Apply.
            float timer = 0;

            do
            {
                yield return null;
                timer -= Time.deltaTime;

                // isActive is checked after each frame, so the loop ends at its next check after
                // Cancel.
                if (timer <= 0)
                {
                    SpawnLightning();
                    timer = Random.Range(lightDelayMin, lightDelayMax);
                }

            } while (isActive);
        }

        void SpawnLightning()
        {
            Vector3 spawnPoint;
            // The point lies at horizontal distance r from the world origin, at height 50. r runs
            // from 200 to 499 because the int maximum is excluded.
            int r = Random.Range(200, 500);
            int q = Random.Range(0, 360);
            spawnPoint.x = r * Mathf.Cos(q);
            spawnPoint.z = r * Mathf.Sin(q);
            spawnPoint.y = 50;

            Instantiate(lightningPrefab, spawnPoint, transform.rotation);
        }
    }
}
