/*
 * Loads a set of named CSV tables into static storage once, then lets any caller read row counts
 * and cells, and write cells, by table name. Start fills storeNames and stores in the same order
 * and sets Initialized. The static methods find a table by its position in storeNames, and return
 * 0, "none" or false before loading or for an unknown name. SetItem changes only memory, and
 * SaveTable writes a table back to its file.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class UIDataStore : MonoBehaviour
{
    /// <summary>
    /// Bare table names, each read from Resources/Info/&lt;name&gt;.csv under Application.dataPath.
    /// </summary>
    public string[] DataStores;
    private static string[] storeNames;
    public static ArrayList stores;
    public static bool Initialized = false;

    // All we want to do is load and store the data

    void Start()
    {
        // Initialized is static, so only the first instance to start loads anything, and the
        // DataStores lists of later instances are ignored.
        if (!Initialized)
        {
            storeNames = new string[DataStores.Length];
            DataStores.CopyTo(storeNames, 0);
            stores = new ArrayList();

            foreach (string s in DataStores)
            {
                // If a file cannot be read, the exception leaves Initialized false, so every
                // lookup keeps returning its not-found value.
                CSVTable table = new CSVTable(File.ReadAllText(Application.dataPath + "/Resources/Info/" + s + ".csv"));
                stores.Add(table);
            }
            Initialized = true;
        }
    }

    // Pass in table name as string and get the count
    public static int GetCount(string tableName)
    {
        if (!Initialized) return 0;


        int i = 0;
        bool found = false;
        // The position of the name in storeNames is the index into stores, because both were filled
        // in the same order.
        foreach (string s in storeNames)
        {
            // Names are compared exactly, and with duplicate names the first match wins.
            if (tableName == s)
            {
                found = true;
                break;
            }
            i++;
        }

        if (found)
        {
            CSVTable table = (CSVTable)stores[i];
            if (table != null)
                return table.Rows.Count;
            else
                return 0;
        }

        return 0;
    }

    // Pass in table name and two subcoms and get the value
    public static string GetItem(string tableName, string Key, string Value)
    {
        if (!Initialized) return "none";


        int i = 0;
        bool found = false;
        foreach (string s in storeNames)
        {
            if (tableName == s)
            {
                found = true;
                break;
            }
            i++;
        }

        if (found)
        {
            CSVTable table = (CSVTable)stores[i];
            // Key selects the row and Value the column, in the way the leaderboard passes a row
            // number and a column name.
            if (table != null)
                return table[Key, Value];
            else
                return "none";
        }

        return "none";
    }

    public static bool SetItem(string tableName, string Key, string Value, string v)
    {
        if (!Initialized) return false;

        int i = 0;
        bool found = false;
        foreach (string s in storeNames)
        {
            if (tableName == s)
            {
                found = true;
                break;
            }
            i++;
        }

        if (found)
        {
            CSVTable table = (CSVTable)stores[i];
            if (table != null)
            {
                table[Key, Value] = v;
                return true;
            }
            else
                return false;
        }

        return false;
    }

    public static void SaveTable(string tableName)
    {
        if (!Initialized) return;

        int i = 0;
        bool found = false;
        foreach (string s in storeNames)
        {
            if (tableName == s)
            {
                found = true;
                break;
            }
            i++;
        }
        if (found)
        {
            CSVTable table = (CSVTable)stores[i];
            if (table != null)
            {
                string save_path = Application.dataPath + "/Resources/Info/" + tableName + ".csv";

                using (StreamWriter sw = new StreamWriter(save_path))
                {
                    // The file is overwritten with only a key column and each row's "value" entry.
                    // A row without that entry throws KeyNotFoundException, leaving the file
                    // partly written.
                    sw.WriteLine("key,value");
                    foreach (KeyValuePair<string, Dictionary<string, string>> kvp in table)
                    {
                        sw.WriteLine("{0},{1}", kvp.Key, kvp.Value["value"]);
                    }
                }

            }
        }

    }


    void Update()
    {

    }



}
