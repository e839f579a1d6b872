/*
 * Drives the sky, fog and lights from two inputs: the hour read from WorldMaster and a weather
 * type picked again on a random timer. Update flips day and night at hours 6 and 22. When its
 * timer runs out, it picks a new weather. Both changes run as coroutines that ease the two lights,
 * fog color, camera background and cloud color over about ten seconds, then set the exact targets.
 * Each coroutine has its own busy flag, and weather entries are looked up by type in the weathers
 * array. GameTime is a separate hour and minute counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The order matters: ChooseWeather turns the numbers 0, 1 and 2 into Sunny, Fog and Rain.
/// </summary>
public enum WeatherType { Sunny, Fog, Rain}

namespace Game3
{
    public class WeatherMaster : MonoBehaviour
    {
        /// <summary>
        /// Set only by the first Awake; later WeatherMaster components leave it unchanged.
        /// </summary>
        private static WeatherMaster instance;
        private WorldMaster worldMaster;

        public TimeOfDay timeOfDay;
        /// <summary>
        /// Starts as Sunny, so the ChangeWeather(Sunny) call in Start skips the fade and applies
        /// the Sunny values at once.
        /// </summary>
        private WeatherType currentWeather = WeatherType.Sunny;

        /// <summary>
        /// GetWeather matches entries by their type field and returns null when none matches, so
        /// each WeatherType in use needs an entry.
        /// </summary>
        public Weather[] weathers;

        public Light Light0;
        public Light Light1;
        public Color nightSkyColor;
        public Color nightCloudColor;
        public Camera cam;

        public Material cloudsMaterial;

        /// <summary>
        /// True while ChangeWeather runs; only ChangeWeatherButton checks it.
        /// </summary>
        private bool weatherChanging;
        /// <summary>
        /// True while ChangeTimeOfDay runs; ChangeTime does nothing while it is set.
        /// </summary>
        private bool dayChanging;

        /// <summary>
        /// By day the targets are these values times the weather's intencityCoeff. At night the
        /// night values are used unscaled, and Light1 is the brighter light then.
        /// </summary>
        private float dayIntensity0 = 0.75f;
        private float dayIntensity1 = 0.2f;
        private float nightIntensity0 = 0.05f;
        private float nightIntensity1 = 0.85f;


        /// <summary>
        /// Weather fog start values are multiplied by this, so a fogStartDistance of 0.4 puts the
        /// fog start at 20.
        /// </summary>
        private float visDist = 50f;

        /// <summary>
        /// With timer starting at 60, the first random weather pick comes one minute after the game
        /// starts.
        /// </summary>
        private float delay = 120f;
        private float dispers = 30f;
        private float timer = 60f;

        public static WeatherMaster Instance
        {
            get { return instance; }
        }

        void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }
        // Start is called before the first frame update
        void Start()
        {
            worldMaster = WorldMaster.Instance;

            visDist = 50f;
            // Fog end stays fixed at visDist; only the fog start changes with the weather.
            RenderSettings.fogEndDistance = visDist;

            StartCoroutine(ChangeWeather(WeatherType.Sunny));
        }

        // Update is called once per frame
        void Update()
        {
            // Flips only when the stored state disagrees with the hour, so it fires once per
            // boundary. If a fade is still running, ChangeTime does nothing, and the check repeats
            // each frame while the hour is still 6 or 22.
            if (worldMaster.GetHour()==6&&timeOfDay != TimeOfDay.Day)
            {
                ChangeTime();
            }
            else if (worldMaster.GetHour() == 22 && timeOfDay != TimeOfDay.Night)
            {
                ChangeTime();
            }

            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                ChooseWeather();
                // Random.Range with int arguments returns 0 to 59, so t ends up from -30 to 29 and
                // the next pick comes 90 to 149 seconds later.
                float t = Random.Range(0, 60);
                t -= dispers;
                timer = delay+t;
            }
        }

        void ChooseWeather()
        {
            WeatherType type;

            // Gives 0 to 9. Values 0 to 6 give Sunny, and 7, 8 and 9 become Sunny, Fog and Rain,
            // so Sunny comes up 8 times in 10 and Fog and Rain once each.
            int i = Random.Range(0, 10);
            if (i < 7)
            {
                type = WeatherType.Sunny;
            }
            else
            {
                i -= 7;  //0,1,2
                type = (WeatherType)i;
            }
            StartCoroutine(ChangeWeather(type));
        }

        /// <summary>
        /// Fades only when the type differs from currentWeather; otherwise it goes straight to the
        /// final assignments. At night only the fog start moves, and the lights and colors keep the
        /// night values.
        /// </summary>
        IEnumerator ChangeWeather(WeatherType type)
        {
            weatherChanging = true;

            Weather nextWeather = GetWeather(type);
            if (type != currentWeather)
            {
                // Runs before the fade, so Cancel and Apply on the weather entries take effect
                // when the change begins.
                SwitchWeather(type);
                // Each pass closes 3.3% of the remaining gap. After 100 passes (about 10 seconds
                // at 0.1 s each), roughly 3.5% is left, and the assignments after the loop remove
                // it.
                float step = 0.033f;

                for (int i = 0; i < 100; i++)
                {
                    yield return new WaitForSeconds(0.1f);
                    RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, nextWeather.fogStartDistance*visDist , step);

                    if (timeOfDay == TimeOfDay.Day)
                    {
                        RenderSettings.fogColor= Color.Lerp(RenderSettings.fogColor, nextWeather.bgDayColor, step);
                        cam.backgroundColor = Color.Lerp(cam.backgroundColor, nextWeather.bgDayColor, step);
                        Light0.intensity = Mathf.Lerp(Light0.intensity, nextWeather.intencityCoeff * dayIntensity0, step);
                        Light1.intensity = Mathf.Lerp(Light1.intensity, nextWeather.intencityCoeff * dayIntensity1, step);
                        cloudsMaterial.color = Color.Lerp(cloudsMaterial.color, nextWeather.cloudColor, step);
                    }
                }
            }

            // Sets the exact targets; this is also the only work done when the type is unchanged.
            RenderSettings.fogStartDistance = nextWeather.fogStartDistance * visDist;
            if (timeOfDay == TimeOfDay.Day)
            {
                RenderSettings.fogColor =  nextWeather.bgDayColor;
                cam.backgroundColor = nextWeather.bgDayColor;
                Light0.intensity = nextWeather.intencityCoeff * dayIntensity0;
                Light1.intensity = nextWeather.intencityCoeff * dayIntensity1;
                cloudsMaterial.color = nextWeather.cloudColor;
            }

            weatherChanging = false;
        }

        /// <summary>
        /// Casts the int straight to WeatherType: 0 is Sunny, 1 is Fog and 2 is Rain. Does nothing
        /// while a weather fade runs.
        /// </summary>
        public void ChangeWeatherButton(int i)
        {
            if (!weatherChanging)
            {
                StartCoroutine(ChangeWeather((WeatherType)i));
            }
        }

        /// <summary>
        /// Linear search that returns the first entry whose type matches, or null.
        /// </summary>
        private Weather GetWeather(WeatherType type)
        {
            for (int i = 0; i < weathers.Length; i++)
            {
                if (type == weathers[i].type)
                {
                    return weathers[i];
                }
            }
            return null;
        }

        private void SwitchWeather(WeatherType type)
        {
            // currentWeather is overwritten first, so the old type is kept in cType for the Cancel
            // call.
            WeatherType cType = currentWeather;
            currentWeather = type;
            GetWeather(cType).Cancel();
            GetWeather(type).Apply();
        }

        /// <summary>
        /// Only moves the clock; the next Update sees hour 22 or 6 and calls ChangeTime, which
        /// starts the fade.
        /// </summary>
        public void ChangeTimeOfDayButton()
        {
            if (timeOfDay == TimeOfDay.Day)
            {
                worldMaster.SetHour(22);
            }
            else
            {
                worldMaster.SetHour(6);
            }
        }

        /// <summary>
        /// On each pass, eases toward the current weather's day values or the fixed night values,
        /// depending on timeOfDay, then sets the exact targets. Uses the same 3.3% step over 100
        /// passes as ChangeWeather.
        /// </summary>
        IEnumerator ChangeTimeOfDay()
        {
            dayChanging = true;

            float step = 0.033f;
            // Read once at the start, so a weather change during this fade still aims at the old
            // weather's day values.
            Weather cWeather = GetWeather(currentWeather);

            for (int i = 0; i < 100; i++)
            {
                yield return new WaitForSeconds(0.1f);
                if (timeOfDay == TimeOfDay.Day)
                {
                    Light0.intensity = Mathf.Lerp(Light0.intensity, cWeather.intencityCoeff * dayIntensity0, step);
                    Light1.intensity = Mathf.Lerp(Light1.intensity, cWeather.intencityCoeff * dayIntensity1, step);
                    RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, cWeather.bgDayColor, step);
                    cam.backgroundColor = Color.Lerp(cam.backgroundColor, cWeather.bgDayColor, step);
                    cloudsMaterial.color = Color.Lerp(cloudsMaterial.color, cWeather.cloudColor, step);
                }
                else
                {
                    Light0.intensity = Mathf.Lerp(Light0.intensity, nightIntensity0, step);
                    Light1.intensity = Mathf.Lerp(Light1.intensity, nightIntensity1, step);
                    RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, nightSkyColor, step);
                    cam.backgroundColor = Color.Lerp(cam.backgroundColor, nightSkyColor, step);
                    cloudsMaterial.color = Color.Lerp(cloudsMaterial.color, nightCloudColor, step);
                }
            }


            if (timeOfDay == TimeOfDay.Day)
            {
                Light0.intensity = cWeather.intencityCoeff * dayIntensity0;
                Light1.intensity = cWeather.intencityCoeff * dayIntensity1;
                RenderSettings.fogColor = cWeather.bgDayColor;
                cam.backgroundColor = cWeather.bgDayColor;
                cloudsMaterial.color = cWeather.cloudColor;
            }
            else
            {
                Light0.intensity = nightIntensity0;
                Light1.intensity = nightIntensity1;
                RenderSettings.fogColor = nightSkyColor;
                cam.backgroundColor = nightSkyColor;
                cloudsMaterial.color = nightCloudColor;
            }

            dayChanging = false;
        }

        /// <summary>
        /// Flips timeOfDay, passes the new value to EnemyMaster, then starts the fade. The
        /// coroutine sets dayChanging before its first yield, so two day and night fades never run
        /// at once.
        /// </summary>
        public void ChangeTime()
        {
            if (!dayChanging)
            {
                if (timeOfDay == TimeOfDay.Day)
                {
                    timeOfDay = TimeOfDay.Night;
                }
                else
                {
                    timeOfDay = TimeOfDay.Day;
                }
                EnemyMaster.Instance.TImeOfDay(timeOfDay);
                StartCoroutine(ChangeTimeOfDay());
            }

        }

    }
    /// <summary>
    /// Hour and minute counter whose minutes advance ten times the amount passed to Tick.
    /// </summary>
    class GameTime
    {
        private int hour = 0;
        private float minute = 0;

        public GameTime()
        {

        }

        public int GetHour()
        {
            return hour;
        }

        public void SetTime(int h,int m)
        {
            hour = h;
            minute = m;
        }

        public void Tick(float t)
        {
            // If t is in seconds, each second adds 10 minutes and a game hour takes 6 seconds. At
            // most one hour rolls over per call, and any minutes past 60 carry into the next call.
            minute += t * 10;
            if (minute >=60)
            {
                minute -= 60;
                hour++;
                // Wraps the hour from 23 back to 0.
                if (hour==24)
                {
                    hour = 0;
                }
            }

        }
    }
}
