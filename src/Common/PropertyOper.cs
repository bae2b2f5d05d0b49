/*
 * Reads and writes a simple key/value properties file. Entries live in the Hashtable, while a
 * parallel ArrayList records key order, so Keys and Save follow file order. The constructor loads
 * at once, and Load, Add and Update keep the table and the list in step. Comment and blank lines
 * are kept as entries under keys starting with '#' so that Save can write them back; reload clears
 * both collections and parses the file again.
 */
using System;
using System.Collections;
using System.IO;

namespace EvlaZo.Common
{
    public class PropertyOper : Hashtable
    {
        private string fileName = "";
        /// <summary>
        /// Records keys in the order they were added. Keys returns this list and Save walks it.
        /// </summary>
        ArrayList list = new ArrayList();

        public ArrayList List
        {
            get { return list; }
            set { this.list = value; }
        }

        public PropertyOper(string fileName)
        {

            this.fileName = fileName;
            // A missing file leaves the table empty rather than throwing.
            Load(fileName);

        }

        public override void Add(object key, object value)
        {
            // base.Add throws on a duplicate key before the key reaches list, so the order list
            // never gets a second copy from this path.
            base.Add(key, value);
            list.Add(key);
        }

        public void Update(object key, object value)
        {
            // Removing and re-adding moves the key to the end of the order, so after Update it is
            // written last by Save.
            base.Remove(key);
            list.Remove(key);
            Add(key, value);
        }

        public void addProperty(object key, object value)
        {
            if (this.ContainsKey(key))
            {
                Update(key, value);
            }
            else
            {
                Add(key, value);
            }
        }

        public override ICollection Keys
        {
            get
            {
                return list;
            }
        }

        public string getFileName()
        {
            return fileName;
        }
        private void Load(string filePath)
        {
            if (!File.Exists(filePath))
            {
                ClearContent();
                return;
            }

            char[] charArray = new char[1024];

            int index;    // index of the first ':', '=' or whitespace 

            int length;     // the length of the line. 
            int first;    // index of the first non-whitespace character 
            int valueStart;    // the beginning of the value portion of the setting     

            char c;
            //The str is Comment or notes
            string str = string.Empty;
            // Whether the value portion contains a separator character 
            bool hasSep;

            bool precedingBackslash;

            using (StreamReader sr = new StreamReader(filePath))
            {
                while (sr.Peek() >= 0)
                {
                    str = sr.ReadLine();

                    length = str.Length;
                    index = 0;
                    valueStart = length;
                    hasSep = false;
                    //Preceding symbol of comments:[#]
                    if (str.StartsWith("#")) index = str.Length;
                    precedingBackslash = false;
                    while (index < length)
                    {
                        c = str[index];

                        // The key ends at the first separator not escaped by a backslash. Example:
                        // 'a\=b=c' gives key 'a\=b' and value 'c'; the backslash stays in the key.
                        if ((c == '=' || c == ':') && !precedingBackslash)
                        {
                            valueStart = index + 1;
                            hasSep = true;
                            break;
                        }
                        else if ((c == ' ' || c == '\t' || c == '\f') && !precedingBackslash)
                        {
                            valueStart = index + 1;
                            break;
                        }

                        // A backslash escapes only the next character, and two in a row cancel. So
                        // in 'a\\=b' the '=' ends the key, giving key 'a\\'.
                        if (c == '\\') { precedingBackslash = !precedingBackslash; } else { precedingBackslash = false; }

                        ++index;
                    }

                    // Skips whitespace after the key, plus at most one '=' or ':' when the key
                    // ended on whitespace. Example: 'key   = value' stops the key at the first
                    // space, then skips the spaces and the '=', so the value is 'value'.
                    while (valueStart < length)
                    {
                        c = str[valueStart];
                        if (c != ' ' && c != '\t' && c != '\f')
                        {
                            if (!hasSep && (c == '=' || c == ':'))
                            {
                                hasSep = true;
                            }
                            else
                            {
                                break;
                            }
                        }

                        ++valueStart;
                    }

                    string key = str.Substring(0, index);
                    string value = str.Substring(valueStart, length - valueStart);
                    // A blank line gets key '#'. A repeated '#' key gets another '#' appended
                    // until it is unique, so a second blank line becomes '##' and a repeated
                    // comment '# x' becomes '# x#'.
                    if (key == "")
                        key += "#";
                    while (key.StartsWith("#") && Contains(key))
                    {
                        key += "#";
                    }
                    if (this.ContainsKey(key))
                    {
                        Update(key, value);
                    }
                    else
                    {
                        Add(key, value);
                    }
                }
            }

        }

        public void Save()
        {
            string filepath = fileName;
            // The file is deleted and recreated, so anything not in the table is not kept.
            if (File.Exists(filepath))
            {
                File.Delete(filepath);
            }
            FileStream write = File.Create(filepath);
            StreamWriter sw = new StreamWriter(write);

            // A '#' entry is written as its key, or as its value alone if it has one. Other
            // entries are written as key=value with no escaping. The + "" turns a null value into
            // an empty string.
            foreach (object key in list)
            {
                string keyStr = key + "";
                string value = this[key] + "";
                if (keyStr.StartsWith("#"))
                {
                    if (value == "")
                    {
                        sw.WriteLine(keyStr);
                    }
                    else
                    {
                        sw.WriteLine(value);
                    }

                }
                else
                {
                    sw.WriteLine(keyStr + "=" + value);
                }

            }
            sw.Close();
            write.Close();
        }

        public void ClearContent()
        {
            this.Clear();
            list.Clear();
        }

        public void reload()
        {
            ClearContent();
            Load(fileName);
        }

        /// <summary>
        /// Returns defValue only when the key is absent; a present key with an empty value returns
        /// ''.
        /// </summary>
        public string getProperty(string key, string defValue)
        {
            if (this.ContainsKey(key))
            {
                return this[key].ToString();

            }
            return defValue;
        }

        public string getProperty(string key)
        {
            if (this.ContainsKey(key))
            {
                return this[key].ToString();
            }
            return "";
        }

        /// <summary>
        /// Reads a fixed path and prints each entry in order, plus the file's write time when 'cc'
        /// is present. It then replaces the contents with aa, bb and cc and overwrites the same
        /// file.
        /// </summary>
        public static void test()
        {
            String filePath = "E:\\com.valbetec.tcg.properties";

            PropertyOper properties = new PropertyOper(filePath);
            foreach (string key in properties.Keys)
            {
                Console.WriteLine(String.Format("{0} = {1}", key, properties[key]));
            }

            if (properties.Contains("cc"))
            {
                Console.WriteLine("------------------------" + properties["cc"].ToString());

                FileInfo fi = new FileInfo(filePath);
                Console.WriteLine("-------------ToFileTime-----------" + fi.LastWriteTime.ToFileTime());
                Console.WriteLine("-------------LastWriteTime-----------" + fi.LastWriteTime);
                Console.WriteLine("-------------ToLocalTime-----------" + fi.LastWriteTime.ToLocalTime());
                Console.WriteLine("-------------ToShortDateString-----------" + fi.LastWriteTime.ToShortDateString());


            }

            properties.ClearContent();
            properties.Add("aa", "1");
            properties.Add("bb", "2");
            properties.Add("cc", "3");
            properties.Save();
        }
    }
}
