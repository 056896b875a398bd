/*
 * Loads four remote boolean switches into static flags that other code reads through the
 * _is_pressButton properties. The JSON is downloaded from UrlJson at most once per day and cached
 * as CheckValue.json under persistentDataPath. Awake works out from PlayerPrefs whether the daily
 * download is due and starts ConnectToDataBase for the first instance. That coroutine either
 * downloads and saves the file or skips the download, and in both cases hands off to ReadJson.
 * ReadJson loads the file and passes its text to Processjson, which overwrites myPlayerStatsList
 * and copies the flags out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class CheckValue : MonoBehaviour {

    public string UrlJson;

    public static CheckValue instance;

    [System.Serializable]
    public class fields
    {
        public bool SendLogPressButton1;
        public bool SendLogPressButton2;
        public bool SendLogPressButton3;
        public bool SendLogPressButton4;
    }
    [System.Serializable]
    public class RootObject
    {
        public List<fields> fields;
    }

    public RootObject myPlayerStatsList = new RootObject();

    void Awake()
    {

        // DateCheckValue stores DateTime.ToBinary of the next allowed download. timeLeft is zero
        // or negative once that moment has passed, and zero when the key is missing, which forces
        // a download.
        if (PlayerPrefs.HasKey("DateCheckValue"))
        {
            temp = System.Convert.ToInt64(PlayerPrefs.GetString("DateCheckValue"));
            timeLeft = System.DateTime.FromBinary(temp) - System.DateTime.Now;
        }
        else
        {
            timeLeft = System.TimeSpan.Zero;
        }
        // Duplicates are destroyed immediately, before any download can start.
        if (!instance)
        {
            instance = this;


            StartCoroutine(ConnectToDataBase());
        }
        else
        {
            DestroyImmediate(this.gameObject);
        }
    }

    IEnumerator ReadJson()
    {
        string filePath = "file://" + Application.persistentDataPath + "/CheckValue.json";
        WWW www = new WWW(filePath);
        yield return www;

        if (www.error == null)
        {
            try
            {
                byte[] bytes = www.bytes;
                Processjson(System.Text.Encoding.Default.GetString(bytes));
            }
            catch { }
        }
    }


    static bool pressButton1;
    public static bool _is_pressButton1 => pressButton1;
    static bool pressButton2;
    public static bool _is_pressButton2 => pressButton2;
    static bool pressButton3;
    static bool pressButton4;
    public static bool _is_pressButton4 => pressButton4;




    System.DateTime targetTime;
    System.TimeSpan timeLeft;


    long temp;
    /// <summary>
    /// Passing permit as true forces a download regardless of the daily timer.
    /// </summary>
    public IEnumerator ConnectToDataBase(bool permit = false)
    {
        if (timeLeft <= System.TimeSpan.Zero || permit)
        {
            string url = UrlJson;
            WWW www = new WWW(url);
            yield return www;

            if (www.error != null)
            {
                Debug.Log("ERROR: value" + www.error);
                // After a failed download it retries every 60 s. No expiry is saved on failure, so
                // the next launch tries again as well.
                yield return new WaitForSeconds(60);
                StartCoroutine(ConnectToDataBase());
                yield break;
            }
            else
            {

                byte[] bytes = www.bytes;

                string path = Application.persistentDataPath + "/CheckValue.json";
       
                // Creo la directory se non esiste
                if (!Directory.Exists(Path.GetDirectoryName(path))) { Directory.CreateDirectory(Path.GetDirectoryName(path)); }
                try {
                    File.WriteAllBytes(path, bytes);
                }
                catch (System.Exception e) {
                
                    Debug.LogWarning("Failed To Save Data to: " + path.Replace("/", "\\"));
                    Debug.LogWarning("Error: " + e.Message);
                }

                // A failed save is only logged, and ReadJson then parses whatever cached file
                // already exists.
                StartCoroutine(ReadJson());      

            }
            // The next download is allowed one day after this one. The time is stored as a
            // ToBinary string for Awake to read back.
            targetTime = System.DateTime.Now;
            targetTime = targetTime.AddDays(1);
            PlayerPrefs.SetString("DateCheckValue", targetTime.ToBinary().ToString());
        }
        else
        {
            StartCoroutine(ReadJson());
        }
    }

    /// <summary>
    /// Each entry overwrites all four flags, so with several entries the last one wins. An empty
    /// list leaves the flags as they were.
    /// </summary>
    public void Processjson(string json)
    {
        Debug.Log(json);
        JsonUtility.FromJsonOverwrite(json, myPlayerStatsList);

        foreach (var fil in myPlayerStatsList.fields)
        {
            pressButton1 = fil.SendLogPressButton1;
            pressButton2 = fil.SendLogPressButton2;
            pressButton3 = fil.SendLogPressButton3;
            pressButton4 = fil.SendLogPressButton4;
        }
    }
}
