using System;
using System.IO;
using UnityEngine;

namespace Uno {

    /// <summary>
    /// Service to handle serializing and loading of data objects in all our diverse games.
    /// </summary>
    public static class Data {

        /// <summary>
        /// Loads the json data saved to the included persistent data path.
        /// </summary>
        public static bool Load<T>(string i_FileName, ref T o_Data) {
            // Missing files are reported as false and leave o_Data untouched, so callers can pass
            // a default-filled object and keep it.
            if (!File.Exists(i_FileName)) {
                return false;
            }

            // The path is used as given; nothing here prefixes the persistent data path.
            StreamReader streamReader = new StreamReader(i_FileName);
            string text = streamReader.ReadToEnd();

            streamReader.Close();

            // JsonUtility replaces o_Data with a new object, so fields absent from the file come
            // back at their defaults rather than their previous values.
            o_Data = JsonUtility.FromJson<T>(text);
            
            return true;
        }

        /// <summary>
        /// Saves a data objct to persistent data path.
        /// </summary>
        public static void Save<T>(string i_FileName, T i_Data, bool i_PrettyPrint = true) {
            // Pretty printing is on by default so saved files stay readable when edited by hand.
            string json = JsonUtility.ToJson(i_Data, i_PrettyPrint);
            // StreamWriter creates the file or overwrites an existing one completely.
            StreamWriter streamWriter = new StreamWriter(i_FileName);

            streamWriter.Write(json);
            streamWriter.Close();
        }

        /// <summary>
        /// Uses our alternative method of ridiculous much easier formatting and saving of data through out StreamingAssets path.
        /// This is optimizing etting in editor data for very fast iteration of testing.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name">json file name without the .json call out</param>
        /// <param name="data">our target json data</param>
        public static bool LoadStreamingAssets<T>(string name, ref T data) {
            bool result = false;
            // The ".json" extension is appended here, so name must not include it; a missing file
            // makes File.ReadAllText throw rather than return false.
            string json = File.ReadAllText(Application.streamingAssetsPath + "/" + name + ".json");
            // An empty file or an empty object counts as "no data", and data is left unchanged.
            if (json != "" && json != "{}") {
                data = JsonUtility.FromJson<T>(json);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// The editor writing version of LoadStreamingAssets.
        /// </summary>
        public static bool SaveStreamingAssets<T>(string name, ref T data) {
            bool result = false;
            string json = JsonUtility.ToJson(data);
            // An object that serializes to "{}" is never written, so an existing file keeps its
            // old contents.
            if (json != "" && json != "{}") {
                File.WriteAllText(Application.streamingAssetsPath + "/" + name + ".json", json);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Uses our alternative method of ridiculous much easier formatting and saving of data through our Resources/Data path.
        /// </summary>
        public static bool LoadResource<T>(string name, ref T data) {
            bool result = false;
            // Resources.Load takes a path without extension, so a trailing ".json" is stripped; a
            // missing asset yields null and the .text access throws.
            string json = Resources.Load<TextAsset>(name.Replace(".json", "")).text;
            if (json != "" && json != "{}") {
                data = JsonUtility.FromJson<T>(json);
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Uses our alternative method of ridiculous much easier formatting and saving of data through our Resources/Data path.
        /// </summary>
        public static bool LoadResourceAll<T>(string name, ref System.Collections.Generic.List<T> dataList) {
            bool result = false;
            // Every TextAsset under the folder is loaded and the results are appended, so entries
            // already in dataList are kept.
            TextAsset[] textAssets = Resources.LoadAll<TextAsset>(name.Replace(".json", ""));

            string json;
            for (int i = 0; i < textAssets.Length; i++) {
                json = textAssets[i].text;
                if (json != "" && json != "{}") {
                    T temp = JsonUtility.FromJson<T>(json);

                    dataList.Add(temp);
                }
            }

            // True whenever any asset was found, even if every one was empty and nothing was
            // added.
            result = textAssets.Length > 0;

            return result;
        }

        public static bool LoadResourceAll<T>(string name, out T[] dataList) {
            bool result = false;
            TextAsset[] textAssets = Resources.LoadAll<TextAsset>(name.Replace(".json", ""));

            // The array matches the asset count, so empty assets leave default(T) holes at their
            // index instead of being skipped.
            dataList = new T[textAssets.Length];

            string json;
            for (int i = 0; i < textAssets.Length; i++) {
                json = textAssets[i].text;
                if (json != "" && json != "{}") {
                    T temp = JsonUtility.FromJson<T>(json);

                    dataList[i] = temp;
                }
            }

            result = textAssets.Length > 0;

            return result;
        }

        public static bool LoadPlayerPrefs<T>(string name, ref T data) {
            bool result = false;
            // GetString returns an empty string for a missing key, which the check below treats as
            // no data.
            string json = PlayerPrefs.GetString(name);
            if (json != "" && json != "{}") {
                data = JsonUtility.FromJson<T>(json);
                result = true;
            }

            return result;
        }

        public static bool SavePlayerPrefs<T>(string name, ref T data) {
            bool result = false;
            string json = JsonUtility.ToJson(data);
            if (json != "" && json != "{}") {
                PlayerPrefs.SetString(name, json);
                // Save flushes to disk at once so the value survives a crash before normal
                // shutdown.
                PlayerPrefs.Save();

                result = true;
            }

            return result;
        }

        public static bool ParseStringToEnum<T>(string s, out T enumValue) where T : struct, IComparable, IFormattable, IConvertible {
            // Matching is exact and case-sensitive on the enum member name; numeric strings never
            // match.
            foreach (T o in Enum.GetValues(typeof(T))) {
                if (s == o.ToString()) {
                    enumValue = o;
                    return true;
                }
            }

            // On failure enumValue is default(T), usually the first enum member, so check the
            // return value.
            enumValue = default(T);
            return false;
        }
    } // End of class: Data

} // End of namespace: Uno
