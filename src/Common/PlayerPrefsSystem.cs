/*
 * Wraps Unity's PlayerPrefs behind a singleton so callers can store int, float and string values,
 * and arrays of them, under string keys. Every typed Set and Get goes through the generic SetValue
 * and GetValue, which pick the matching PlayerPrefs call by the runtime type of the value or
 * default. Arrays are spread over one key per element by SetValueArray and GetValueArray. Setters
 * save to disk right away unless the caller passes false, which lets a batch of writes share one
 * Save call.
 */
using IFix;
using UnityEngine;

namespace com.bribevex.Common
{
    public class PlayerPrefsSystem : Singleton<PlayerPrefsSystem>
    {
        public PlayerPrefsSystem()
        {
        }

        // 清除
        public void Clear()
        {
            PlayerPrefs.DeleteAll();
        }

        /// <summary>
        /// 保存到硬盘
        /// </summary>
        public void Save()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void DeletePref(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        /// <summary>
        /// 判断是否有指定Key
        /// </summary>
        public bool HasPref(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        public void SetInt(string key, int value, bool isSaveImmediately = true)
        {
            SetValue(key, value, isSaveImmediately);
        }

        public int GetInt(string key, int defaultValue = -1)
        {
            return GetValue(key, defaultValue);
        }

        public void SetFloat(string key, float value, bool isSaveImmediately = true)
        {
            SetValue(key, value, isSaveImmediately);
        }

        public float GetFloat(string key, float defaultValue = 0)
        {
            return GetValue(key, defaultValue);
        }

        public void SetString(string key, string value, bool isSaveImmediately = true)
        {
            SetValue(key, value, isSaveImmediately);
        }

        public string GetString(string key, string defaultValue = "")
        {
            // GetValue is called with object, but the default's runtime type is still string, so
            // the string branch reads the pref and the cast back to string holds.
            return (string) GetValue<object>(key, defaultValue);
        }

        /// <summary>
        /// Each element type has its own IDTag value, and its setter and getter overload share it.
        /// </summary>
        [IFix.Core.IDTag(0)]
        public void SetValueList(string key, int[] value, bool isSaveImmediately = true)
        {
            SetValueArray(key, value, isSaveImmediately);
        }

        [IFix.Core.IDTag(0)]
        public int[] GetValueList(string key, int count, int defaultValue = -1)
        {
            return GetValueArray(key, count, defaultValue);
        }

        [IFix.Core.IDTag(1)]
        public void SetValueList(string key, float[] value, bool isSaveImmediately = true)
        {
            SetValueArray(key, value, isSaveImmediately);
        }

        [IFix.Core.IDTag(1)]
        public float[] GetValueList(string key, int count, float defaultValue = 0)
        {
            return GetValueArray(key, count, defaultValue);
        }

        [IFix.Core.IDTag(2)]
        public void SetValueList(string key, string[] value, bool isSaveImmediately = true)
        {
            SetValueArray(key, value, isSaveImmediately);
        }

        [IFix.Core.IDTag(2)]
        public string[] GetValueList(string key, int count, string defaultValue = "")
        {
            return GetValueArray(key, count, defaultValue);
        }

        private void SetValue<T>(string key, T value, bool isSaveImmediately = true)
        {
            // The branch is chosen by the runtime type, not by T. A value of any other type is not
            // written, but Save still runs when asked.
            var pType = value.GetType();

            if (typeof(int) == pType)
                PlayerPrefs.SetInt(key, (int) (object) value);
            else if (typeof(float) == pType)
                PlayerPrefs.SetFloat(key, (float) (object) value);
            else if (typeof(string) == pType)
                PlayerPrefs.SetString(key, (string) (object) value);

            if (isSaveImmediately)
                Save();
        }

        private T GetValue<T>(string key, T defaultValue)
        {
            object result = defaultValue;
            // The default decides both which PlayerPrefs getter runs and what a missing key
            // returns.
            var pType = defaultValue.GetType();

            if (typeof(int) == pType)
                result = PlayerPrefs.GetInt(key, (int) (object) defaultValue);
            else if (typeof(float) == pType)
                result = PlayerPrefs.GetFloat(key, (float) (object) defaultValue);
            else if (typeof(string) == pType)
                result = PlayerPrefs.GetString(key, (string) (object) defaultValue);

            return (T) result;
        }

        private void SetValueArray<T>(string key, T[] value, bool isSaveImmediately = true)
        {
            if (value == null)
                return;

            // Element i is stored under key plus i, so key "Score" with three values writes
            // Score0, Score1 and Score2. Each write skips its own save, so the whole array costs
            // one Save.
            for (var i = 0; i < value.Length; i++)
                SetValue(key + i, value[i], false);

            if (isSaveImmediately)
                Save();
        }

        private T[] GetValueArray<T>(string key, int count, T defaultValue)
        {
            // The array length is not stored, so readers must pass it. A zero or negative count
            // gives null rather than an empty array.
            if (count <= 0)
                return null;

            var results = new T[count];

            for (var i = 0; i < count; i++)
                results[i] = GetValue(key + i, defaultValue);

            return results;
        }
    }
}
