using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TalmeLix
{
    // Operations with data required for the game, such as options and player profile.
    // Return some default data in case of data problems.
#if !XBOX360
    using System.IO;
    using System.Xml.Serialization;
#endif
    using Microsoft.Xna.Framework.Storage;

    public class DataCollector
    {
        [Serializable]
        public struct SaveableData
        {
            public SerializableDictionary<string, Int32> IntData;
            public SerializableDictionary<string, bool> BoolData;
            public SerializableDictionary<string, string> StringData;            
        }

        static private DataCollector Self;
        private SaveableData Data;

        private DataCollector() {}

        public static DataCollector Get()
        {
            if (Self == null)
            {
                Self = new DataCollector();
            }
            return Self;
        }

        public void LoadContent()
        {
            // Just new memory for the data.
            Data = new SaveableData();
            Data.IntData = new SerializableDictionary<string, Int32>();
            Data.BoolData = new SerializableDictionary<string, bool>();
            Data.StringData = new SerializableDictionary<string, string>();

            LoadData();
        }

        public int GetInt(string name)
        {
            try
            {
                return Data.IntData[name];
            }
            catch (KeyNotFoundException)
            {
                return 0;
            }
        }

        public bool GetBool(string name)
        {
            try
            {
                return Data.BoolData[name];
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
        }

        public string GetString(string name)
        {
            try
            {
                return Data.StringData[name];
            }
            catch (KeyNotFoundException)
            {
                return "";
            }
        }

        public void SetValue(string name, int value)
        {
            Data.IntData[name] = value;
        }

        public void SetValue(string name, bool value)
        {
            Data.BoolData[name] = value;
        }

        public void SetValue(string name, string value)
        {
            Data.StringData[name] = value;
        }

        public void Increment(string name)
        {
            try
            {
                Data.IntData[name] = Data.IntData[name] + 1;
            }
            catch (KeyNotFoundException)
            {
            }
        }


        public void ResetData()
        {
            string path = Path.Combine(StorageContainer.TitleLocation, "Savegame.xml");

            if (File.Exists(path))
            {
                File.Delete(path);
            }

            LoadContent();
        }

        public bool SaveData()
        {
            string path = Path.Combine(StorageContainer.TitleLocation, "Savegame.xml");
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch
                {
                    return false;
                }
            }

            FileStream fileStream = File.Open(path, FileMode.OpenOrCreate);
            XmlSerializer serializer = new XmlSerializer(typeof(SaveableData));
            serializer.Serialize(fileStream, Data);
            fileStream.Close();

            return true;
        }

        public bool LoadData()
        {
            string path = Path.Combine(StorageContainer.TitleLocation, "Savegame.xml");
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                using (FileStream fileStream = File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveableData));
                    Data = (SaveableData)serializer.Deserialize(fileStream);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
