/*
 * Stores per-player settings as PlayerPrefs entries and mirrors them in a static string cache, so
 * repeat reads skip PlayerPrefs. Every getter and setter first puts the current player's Id in
 * front of the key, so two accounts on one device keep separate values. Setters write the cache
 * and PlayerPrefs together, and getters fill the cache on their first read. All value types share
 * one cache keyed by the prefixed name.
 */
using UnityEngine;
using System.Collections.Generic;
using com.game.vo;

namespace com.game.Public.LocalVar
{
    public class LocalVarManager
    {
        private const string NewbieStepSend = "Newbie_Step_Send";

        /// <summary>
        /// Values are held as strings whatever their type and parsed back on read, so a key set
        /// through SetBool and read through GetInt yields 1 or 0.
        /// </summary>
        static Dictionary<string, string> cache = new Dictionary<string, string>();
        public static void SetInt(string key, int value)
        {
            // With an Id of 42 and key "Sound", the stored name becomes "42Sound"; callers pass
            // the bare key.
            key = MeVo.instance.Id + key;
            if (cache.ContainsKey(key)) cache[key] = value.ToString();
            else cache.Add(key, value.ToString());
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            key = MeVo.instance.Id + key;
            if (cache.ContainsKey(key)) return int.Parse(cache[key]);
            // On a miss the result is cached even when it is the default, so a later call with a
            // different default returns the first value until a setter overwrites it.
            int value =  PlayerPrefs.GetInt(key, defaultValue);
            cache.Add(key, value.ToString());
            return value;
        }

        public static void SetBool(string key, bool value)
        {
            key = MeVo.instance.Id + key;
            if (cache.ContainsKey(key)) cache[key] = value ? "1" : "0";
            else cache.Add(key, value ? "1" : "0");
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static bool GetBool(string key)
        {
            key = MeVo.instance.Id + key;
            // Any nonzero number reads as true, both from the cache and from PlayerPrefs.
            if (cache.ContainsKey(key)) return int.Parse(cache[key]) == 0 ? false : true;
            int value = PlayerPrefs.GetInt(key, 0);
            cache.Add(key, value.ToString());
            return value == 0 ? false : true;
        }

        public static void SetString(string key, string value)
        {
            key = MeVo.instance.Id + key;
            if (cache.ContainsKey(key)) cache[key] = value;
            else cache.Add(key, value);
            PlayerPrefs.SetString(key, value);
        }

        public static string GetString(string key, string defaultValue)
        {
            key = MeVo.instance.Id + key;
            if (cache.ContainsKey(key)) return cache[key];
            string value = PlayerPrefs.GetString(key, defaultValue);
            cache.Add(key, value);
            return value;
        }

        public static void SetFloat(string key, float value)
        {
            key = MeVo.instance.Id + key;
            if (cache.ContainsKey(key)) cache[key] = value.ToString();
            else cache.Add(key, value.ToString());
            PlayerPrefs.SetFloat(key, value);
        }

        public static float GetFloat(string key, float defaultValue = 0.0f)
        {
            key = MeVo.instance.Id + key;
            // The cached text was produced by value.ToString() in SetFloat or below, and
            // float.Parse turns it back into a float.
            if (cache.ContainsKey(key)) return float.Parse(cache[key]);
            float value = PlayerPrefs.GetFloat(key, defaultValue);
            cache.Add(key, value.ToString());
            return value;
        }

        /// <summary>
        /// Marks each listed newbie step as not yet sent, for the current player only. It writes
        /// false through SetBool, so both the cache and PlayerPrefs change. The stored names are
        /// the Id followed by a name such as "Newbie_Step_Send102".
        /// </summary>
        public static void ResetData()
        {
            LocalVarManager.SetBool(NewbieStepSend + 102, false);
            LocalVarManager.SetBool(NewbieStepSend + 103, false);
            LocalVarManager.SetBool(NewbieStepSend + 104, false);
            LocalVarManager.SetBool(NewbieStepSend + 105, false);
            LocalVarManager.SetBool(NewbieStepSend + 1052, false);
            LocalVarManager.SetBool(NewbieStepSend + 1053, false);

            LocalVarManager.SetBool(NewbieStepSend + 107, false);
            LocalVarManager.SetBool(NewbieStepSend + 1071, false);

            LocalVarManager.SetBool(NewbieStepSend + 106, false);

            LocalVarManager.SetBool(NewbieStepSend + 108, false);
            LocalVarManager.SetBool(NewbieStepSend + 1081, false);

            LocalVarManager.SetBool(NewbieStepSend + 109, false);
            LocalVarManager.SetBool(NewbieStepSend + 110, false);
            LocalVarManager.SetBool(NewbieStepSend + 111, false);
            LocalVarManager.SetBool(NewbieStepSend + 112, false);

            LocalVarManager.SetBool(NewbieStepSend + 1120, false);
            LocalVarManager.SetBool(NewbieStepSend + 1121, false);
            LocalVarManager.SetBool(NewbieStepSend + 1122, false);
            LocalVarManager.SetBool(NewbieStepSend + 1123, false);
        }
        
    }
}
