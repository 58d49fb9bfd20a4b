/*
 * Static helpers for splitting strings, finding and clearing children, shuffling lists, formatting
 * times, spawning prefabs, picking random elements and extracting numbers from text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class VLab : MonoBehaviour
{
    public static List<string> parseString(string sourceText, string separator = "|") 
    {
        List<string> list = new List<string>();
        string resultText = string.Empty;
    
        if (sourceText == string.Empty)
        {
            Debug.LogError("Источник, пустая строка");
            return list;
        }

        for (int i = 0; i < sourceText.Length; i++)
        {
            string s = sourceText[i].ToString();
            // Each character is compared as a one-character string, so a longer separator never
            // matches. Example: "a| b|c" gives a, b, c; a trailing separator adds no empty item,
            // while a leading one gives an empty first item.
            if (s == separator)
            {
                list.Add(resultText);
                resultText = string.Empty;
            }
            else if (resultText != string.Empty || s != " ")//удаляем первый пробел
            {
                resultText += s;
                if (i == sourceText.Length - 1)
                {
                    list.Add(resultText);
                }
            }
        }
        return list;
    }


    //create

    public static GameObject findChildObj(Transform trans, string name) 
    {
        // The search includes trans itself and inactive descendants, and returns the first name
        // match or null.
        Transform child = trans.GetComponentsInChildren<Transform>(true).FirstOrDefault(x => x.name == name);
        return (child != null) ? child.gameObject : null;
    }
    public static void destroyAllChild(Transform trans, GameObject exceptObj = null) 
    {
        List<GameObject> allObjForDelete = new List<GameObject>();
        // Children are collected first and destroyed afterwards; if exceptObj is null or
        // destroyed, no child is spared.
        for (int i = 0; i < trans.childCount; i++)
        {
            if (!exceptObj || exceptObj != trans.GetChild(i).gameObject)
            {
                allObjForDelete.Add(trans.GetChild(i).gameObject);
            }
        }
        for (int i = 0; i < allObjForDelete.Count; i++)
        {
            Destroy(allObjForDelete[i]);
        }
    }
    public static void mixList(System.Collections.IList list) 
    {
        for (int i = 0; i < list.Count; i++)
        {
            // Swaps each position with a random index anywhere in the list; Random.Range with ints
            // excludes the upper bound.
            int newI = UnityEngine.Random.Range(0, list.Count);

            var element = list[i];
            list[i] = list[newI];
            list[newI] = element;
        }
    }

    public static string timeString(float time, int kol = 1)
    {
        switch (kol)
        {
            case 0:
                return time.ToString("0");
            case 1:
                // Example: 125.7 gives 02:05 in mode 1 and 02:05:70 in mode 2; any other mode
                // falls back to the plain number.
                return Mathf.Floor(time / 60).ToString("00") + ":" + (((int)time) % 60).ToString("00");
            case 2:
                return Mathf.Floor(time / 60).ToString("00") + ":" + (((int)time)%60).ToString("00") + ":" + ((time%1)*100).ToString("00");
        }
        return time.ToString();
    }

    public static GameObject spawnObj(GameObject obj, Transform parent, Vector3 pos, Vector3 scale, bool isLocal)
    {
        GameObject b = Instantiate(obj, parent);
        b.transform.localScale = scale;

        if (isLocal){
            b.transform.localPosition = pos;
        }else
        {
            b.transform.position = pos;
        }
        
        return b;
    }

    public static GameObject spawnObj(GameObject obj, Transform parent)
    {
        GameObject b = Instantiate(obj, parent);

        b.transform.localScale = Vector3.one;
        b.transform.localPosition = Vector3.zero;

        return b;
    }
    
    public static T randomElement<T>(ICollection<T> list){
        if (list.Count >= 1)
        {            
            return list.ElementAt(UnityEngine.Random.Range(0, list.Count));
        }
        // An empty collection gives default(T), which is null for reference types.
        return default(T);
    }


    //String

    public static string StringFloat(string source)
    {
        // Keeps only digits and dots, then takes the leading number with at most one dot:
        // "a1.2.3b" gives "1.2".
        source = Regex.Replace(source, "[^0-9\\.]", string.Empty);
        string pattern = @"[0-9]*\.?[0-9]*";
        Match match = Regex.Match(source, pattern);
        source = match.Value;

        return source;
    }
}
