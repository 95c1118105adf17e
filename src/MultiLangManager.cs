/*
 * Loads one XML language file into a static tag-to-text table the first time an instance wakes,
 * and returns entries by tag. The file is chosen from the system language, Korean or else English.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiLangManager : Singleton<MultiLangManager>
{
    protected MultiLangManager() { }

    /// <summary>
    /// Static, so the table is filled once and shared by every instance.
    /// </summary>
    static Dictionary<string, string> menu = new Dictionary<string, string>();

    void Awake()
    {
        if (menu.Count == 0)
        {
            LoadLangFiles();
        }       
    }

    public string GetTextWithTag(string pTag)
    {
        string temp = string.Empty;

        // Returns an empty string if nothing was loaded; for a tag that is missing, TryGetValue
        // leaves null.
        if (menu.Count == 0)
        {
            Common.LogErr("menu count = 0 ");
        }
        else
        {
            menu.TryGetValue(pTag, out temp);
        }

        return temp;
    }

    void LoadLangFiles()
    {
        TextAsset languageMenu = null;

        /* Korean */
        //Language Setting
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            languageMenu = (TextAsset)Resources.Load("Data/languages" + "/" + "ccMenuKor", typeof(TextAsset));
        }
        /* English */
        else
        {
            languageMenu = (TextAsset)Resources.Load("Data/languages" + "/" + "ccMenuEng", typeof(TextAsset));
        }
       
        if (languageMenu == null)
        {
            Common.LogErr("xml file load failed");
            return;
        }

        // With no XmlResolver, no external resources are fetched while parsing.
        var reader = new System.Xml.XmlTextReader(new System.IO.StringReader(languageMenu.text));
        reader.XmlResolver = null;
        while (reader.Read())
        {
            if (reader.IsStartElement())
            {
                var tag = reader.Name;
                // Every start element except "menu" becomes a tag holding its text; a repeated
                // element name makes Add throw.
                if (tag != "menu")
                {                   
                    var message = reader.ReadString(); 
                    menu.Add(tag, message);
                }

            }
        }
        reader.Close();
    }
}
