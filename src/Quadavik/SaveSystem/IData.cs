/*
 * Keeps a sorted string-to-string table that subclasses fill in InitData, and stores it in a
 * per-name .SAV file. SetData and the GetData methods write and parse values in invariant-culture
 * text. Save writes the table as key,value lines encrypted by DataLocking. Load decrypts the file
 * and merges its lines over the current entries, or creates the file from the table when it is
 * absent.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;
using System;
using System.Globalization;

namespace Quadavik.SaveSystem
{
    public abstract class IData
    {
        
        //--------------------------------------------------------------
        private string fileName;
        private string dataPath;
        private SortedDictionary<string, string> dataList = new SortedDictionary<string, string>();
		
		   /// <summary>
		   /// InitData is called from this base constructor, so a subclass's own constructor body
		   /// has not yet run when InitData executes.
		   /// </summary>
		   protected IData(string fileName)
        {
          _lock = new object();
            dataPath = null;
            this.fileName = fileName;
            // On PS4 and on any unlisted platform, dataPath stays null and files resolve to the
            // bare file name plus .SAV.
            switch (Application.platform)
            {
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.OSXPlayer:
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.Android:
                    dataPath = Application.persistentDataPath + "/";
                    if (!Directory.Exists(dataPath))
                    {
                        Debug.Log("CreateDirectory : " + dataPath);
                        Directory.CreateDirectory(dataPath);
                        Debug.Log("Exists? : " + Directory.Exists(dataPath));
                    }
                    break;
                case RuntimePlatform.PS4:
                    break;
            }
            InitData();
        }

        //--------------------------------------------------------------

        
        protected abstract void InitData();

        private bool ImportSaveData(string dataString, bool isEncryptFile = false)
        {
            // Null or empty text returns false, which is also the outcome when Load could not read
            // the file.
            if ((dataString == null) || (dataString.Length < 1))
            {
                Debug.Log("DATA PARSE ERROR");
                return false;
            }

            StringReader reader = new StringReader(dataString);
            string[] processData = new string[2];
            string lineData = null;

            while ((lineData = reader.ReadLine()) != null)
            {
                // A line such as a,b,c stores b under key a, and lines without a comma are
                // skipped. A later line for the same key wins, and keys absent from the text keep
                // their values.
                processData = lineData.Split(","[0]);
                if (processData.Length < 2)
                {
                    continue;
                }

                if (dataList.ContainsKey(processData[0]))
                {
                    dataList[processData[0]] = processData[1];
                }
                else
                {
                    dataList.Add(processData[0], processData[1]);
                }
            }

            return true;
        }

        private string ExportSaveData(bool isEncrypt = false)
        {
            StringBuilder s = new StringBuilder(10000);
            string COM = ",";
            // The SortedDictionary puts lines in key order, one key,value pair per line, in the
            // form ImportSaveData parses.
            foreach (var eachLines in dataList)
                s.AppendLine(eachLines.Key + COM + eachLines.Value);

            return s.ToString();
        }

        private bool CheckDataExsits(string fileName)
        {
            if (dataPath == null || Directory.Exists(dataPath))
            {
                if (File.Exists(GetFullFilepath(fileName)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private string GetFullFilepath(string filename)
        {
            return dataPath + filename + ".SAV";
        }

        object _lock;

        /// <summary>
        /// The lock serializes writes through this instance, and the file is overwritten.
        /// Exceptions are only logged, so Save still returns its data when the write fails.
        /// </summary>
        void WriteFile(string data) {
                    lock (_lock) {
                        try {
                            using (StreamWriter writer = new StreamWriter(GetFullFilepath(fileName))) {
                                writer.Write(DataLocking.EncryptString(data));
                                writer.Close();
                            }
                        }catch(System.Exception e){
                            Debug.Log("Data Save Exception : "+ e.Message);
                            Debug.Log("Data Save Help : "+ e.HelpLink);
                        }
                    }
        }

        public string Save()
        {
            string data = ExportSaveData (true);
                
            WriteFile (data);
            return data;
        }

        /// <summary>
        /// Returns true only when no file existed and one was just written from the current table.
        /// </summary>
        public bool Load()
        {
            bool isNewCreate = false;
            if (CheckDataExsits(fileName) == false)
            {
                Debug.Log("Create New SaveFile : " + fileName);
                var readFilePath = GetFullFilepath(fileName);

                Debug.Log("readFilePath : " + readFilePath);
                Save ();
                isNewCreate = true;
            }        
            else
            {
                Debug.Log("<SaveDataManager> : LOAD DATA");

                var readFilePath = GetFullFilepath(fileName);
                string dataRaw = null;

                try {
                    using (StreamReader reader = new StreamReader(readFilePath)) {
                        if (reader != null) {
                            dataRaw = reader.ReadToEnd ();                      
                        }                      
                    }
                }
                catch (DirectoryNotFoundException) {
                }
                catch (FileNotFoundException) {
                }

                // Text that is not valid Base64 ciphertext makes DecryptString throw and is
                // imported as plain lines; a null from a failed read ends with ImportSaveData
                // returning false.
                try {
                        ImportSaveData(DataLocking.DecryptString(dataRaw), true);
                    } catch {
                        ImportSaveData(dataRaw, true);

                    }
                     
            }
            return isNewCreate;
        }

        /// <summary>
        /// The given text is encrypted and written as the file, and Load merges it over the current
        /// entries before the language is refreshed.
        /// </summary>
        public void Merge(string data) {
            WriteFile (data);
            Load ();
            GameData.GetInstance.regionText.FixedLanguage ();
        }
        

        /// <summary>
        /// For example, 2.5f is stored as 2.5 and true as True, whatever the device locale.
        /// </summary>
        public void SetData<T>(string key, T value)
        {
            if (dataList.ContainsKey(key))
            {
                dataList[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            else
            {
                dataList.Add(key, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        public T GetDataToEnum<T>(string key)
        {
            string strData = string.Empty;
            dataList.TryGetValue(key, out strData);
            // A missing key leaves strData null, and Enum.Parse throws.
            return (T) Enum.Parse(typeof(T), strData);
        }

        public T GetDataToValue<T>(string key)
        {
            string strData = string.Empty;
            dataList.TryGetValue(key, out strData);
            // Numeric text read as a string also goes through double, so 007 comes back as 7. A
            // missing key passes null to the fallback, which throws for value types.
            try {
                // Parsing goes through double first, so "2.7" read as int becomes 3. Non-numbers
                // such as "True" are converted directly.
                return (T) Convert.ChangeType(double.Parse(strData, CultureInfo.InvariantCulture), typeof(T), CultureInfo.InvariantCulture);
            } catch {
                return (T) Convert.ChangeType(strData, typeof(T));
            }
        }
    }
}
