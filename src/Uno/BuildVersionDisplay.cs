using UnityEngine;
using System.Diagnostics;
using System.IO;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;

namespace Uno {
    /// <summary>
    /// Writes the current date and time to a file in StreamingAssets at start, and shows it.
    /// </summary>
    public class BuildVersionDisplay : MonoBehaviour
    {
        private TMPro.TextMeshPro m_textMeshPro;

        private Dictionary<string, string> m_buildDateDictionary = new Dictionary<string, string>();

        private void Start()
        {
            m_textMeshPro = GetComponent<TMPro.TextMeshPro>();
            // Called at runtime, so it records launch time, not build time.
            m_textMeshPro.text = WriteBuildDate();
        }

        // Update is called once per frame
        void Update()
        {

        }

        private static string WriteBuildDate()
        {
            Dictionary<string, string> currBuildDate = new Dictionary<string, string>();

            // DateTime.ToString follows the current culture's format.
            currBuildDate.Add("BuildDate", System.DateTime.Now.ToString());
                
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            string jsonString;
            // JsonUtility cannot serialize a Dictionary, so the output has no entries.
            jsonString = JsonUtility.ToJson(currBuildDate);

            // Overwrites the file each run, and throws where StreamingAssets can't be written, as
            // on some platforms.
            System.IO.File.WriteAllText(Application.streamingAssetsPath + "/DataTime.txt", jsonString);
            return currBuildDate["BuildDate"];
        }



        // try to extract the first 7 strings of git head process
        private static string GetGitHead()
        {
            // Start the child process.
            Process p = new Process();
            // Redirect the output stream of the child process.
            p.StartInfo.UseShellExecute = false;
            // The output is read to its end before WaitForExit, so a full pipe can't block the
            // child.
            p.StartInfo.RedirectStandardOutput = true;
            // Needs git on PATH; Start throws otherwise.
            p.StartInfo.FileName = "git";
            p.StartInfo.Arguments = "rev-parse --short HEAD";
            p.Start();
            // Read the output stream first and then wait.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();

            // The output keeps its trailing newline.
            return output;
        }
    }

}
