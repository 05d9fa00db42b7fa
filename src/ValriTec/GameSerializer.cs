/*
 * A lazily created singleton that stores objects in PlayerPrefs. SaveElement binary-serializes a
 * value to memory, Base64-encodes it and saves it under a key. GetElement reverses that and
 * returns default when the key is missing or empty. SaveStarScene holds 100 star types, each
 * initialised to -1.
 */
using System;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ValriTec;


namespace ValriTec
{
    public class GameSerializer
    {
        private static GameSerializer instance;

        private GameSerializer()
        {

        }

        public static GameSerializer Instance
        {
            get
            {
                if (instance == null)
                {

                    instance = new GameSerializer();
                }
                return instance;
            }
        }

        public void SaveElement<T>(T element, string name)
        {
            BinaryFormatter bf = new BinaryFormatter();

            MemoryStream ms = new MemoryStream();

            bf.Serialize(ms, element);

            // GetBuffer returns the stream's whole internal buffer, which can run past the
            // serialized bytes; Deserialize reads one object from the front.
            SaveString(name, Convert.ToBase64String(ms.GetBuffer()));
        }

        public T GetElement<T>(string name)
        {
            string cad = PlayerPrefs.GetString(name);

            if (!string.IsNullOrEmpty(cad))
            {
                BinaryFormatter bf = new BinaryFormatter();
                MemoryStream ms = new MemoryStream(Convert.FromBase64String(cad));
                // T must match the type saved under this key, or the cast fails.
                return (T)bf.Deserialize(ms);
            }
            else
            {
                return default(T);
            }
        }
        #region 保存字符串

        public void SaveString(string key, string valor)
        {
            PlayerPrefs.SetString(key, valor);
        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key);
        }
        #endregion
    }

}

[Serializable]
public class SaveStarScene
{
    public int[] ArrStarsType = new int[100];
    public SaveStarScene()
    {
        for (int i = 0; i < ArrStarsType.Length; i++)
        {
            ArrStarsType[i] = -1;
        }
    }
}
