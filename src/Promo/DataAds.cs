/*
 * Holds one promoted game's package, name, image name and URL, iOS id and image version, filled by
 * Unity's JsonUtility, which matches JSON keys to field names.
 */
using System;
using UnityEngine;

namespace Promo
{

    [Serializable]
    public class DataAds
    {
        public string PackageName;
        public string NameGame;
        public string NameImage;
        public string urlImage;
        public string iosID;
        public int VersionImage;

        //Метод статический
        public static DataAds CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<DataAds>(jsonString);
        }
    }
}
