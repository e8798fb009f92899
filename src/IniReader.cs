/*
 * Parses INI-style text into a two-level dictionary of section to key to value, lowercasing
 * section and key names so that later lookups are case-insensitive. Parse must run before any
 * getter. GetInt, GetFloat, GetDouble and GetString all go through GetValue and fall back to the
 * caller's default when an entry is missing, empty or unparsable. Data exposes the same dictionary
 * the getters read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IniReader
{
    /// <summary>
    /// Section names map to key/value tables, and Parse stores both levels lowercased.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> m_dicIniData = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// 解析配置列表
    /// </summary>
    /// <param name="strInfo"></param>
    public void Parse(string strInfo)
	{
		// Null or empty input returns before the clear, so the previously parsed data is kept.
		if(string.IsNullOrEmpty(strInfo))
		{
			return;
		}
		
		m_dicIniData.Clear();

		char[] separator = new char[]{'\n'};
        // Splits on '\n' only and removes empty entries; the Trim below also strips a trailing
        // '\r', so Windows line endings parse the same way.
        string[] strLine = strInfo.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);


        string headSection = "";

        for (int i = 0; i < strLine.Length; i ++)
		{
			if(string.IsNullOrEmpty(strLine[i]))
			{
				continue;
			}
			//去除行前/尾的空格
            strLine[i] = strLine[i].Trim();
            int lineLength = strLine[i].Length;
			
            // Lines starting with ';' are comments; the check runs after Trim, so indented
            // comments are skipped as well.
            if(lineLength == 0 ||  ';' == strLine[i][0])
			{
				continue;
			}
			
			if('\r' == strLine[i][lineLength - 1])
            {
                strLine[i] = strLine[i].Substring(0, lineLength - 1);
			}
			
			lineLength = strLine[i].Length;
			
			if(lineLength <= 0)
			{
				continue;
			}
			
			if('[' == strLine[i][0] && ']' == strLine[i][lineLength - 1])
			{
				// Brackets are removed and the name is lowercased; a repeated section reuses its
				// existing table, so its keys merge with the earlier ones.
				string strSection = strLine[i].Remove(0, 1);
                strSection = strSection.Remove(strSection.Length - 1, 1);
				
				// An empty "[]" header is skipped and leaves the current section unchanged.
				if("" == strSection)
				{
					continue;
				}
				
				strSection = strSection.ToLower();
				if(!m_dicIniData.ContainsKey(strSection))
                {
                    m_dicIniData.Add(strSection, new Dictionary<string, string>());
				}
				
				headSection = strSection;
			}
			else
			{
                // Splits at the first '=', so "url=a=b" stores key "url" and value "a=b". Key and
                // value are not trimmed: "a = 1" stores key "a " and value " 1".
                int nIndex = strLine[i].IndexOf('=');
				if(-1 == nIndex)
				{
					continue;
				}
				
				lineLength = strLine[i].Length;
				
                string key = strLine[i].Substring(0, nIndex);
                string value = strLine[i].Substring(nIndex + 1, strLine[i].Length - nIndex - 1);
				
				if("" == key)
				{
					continue;
				}
				key = key.ToLower();

                Dictionary<string, string> dicValue;
                // Lines before any section header have headSection "", which never exists as a
                // section, so they are dropped. For duplicate keys within a section the first
                // value wins.
                if (m_dicIniData.TryGetValue(headSection, out dicValue))
                {
                    if (dicValue != null && !dicValue.ContainsKey(key))
                        dicValue.Add(key, value);
                }
            }
		}
	}
	
	/// <summary>
	/// 获取值
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="strSection">String section.</param>
	/// <param name="strKey">String key.</param>
	private string GetValue(string strSection, string strKey)
	{
		// Every miss returns an empty string, and the typed getters treat empty as missing, so a
		// key written as "k=" also yields the default.
		if(string.IsNullOrEmpty(strSection))
        {
            return "";
        }
		
		if(string.IsNullOrEmpty(strKey))
		{
			return "";
		}
		Dictionary<string, string> dicValue = null;
        if (!m_dicIniData.TryGetValue(strSection.ToLower(), out dicValue))
        {
            return "";
        }

		string strValue = "";
        if (!dicValue.TryGetValue(strKey.ToLower(), out strValue))
		{
			return "";
		}
		
		return strValue;
	}
	
	/// <summary>
	/// 获取Int值
	/// </summary>
	/// <returns>The int.</returns>
	/// <param name="strSection">String section.</param>
	/// <param name="strKey">String key.</param>
	/// <param name="nDefaule">N defaule.</param>
	public int GetInt(string strSection, string strKey, int nDefaule)
	{
        string strValue = GetValue(strSection, strKey);
		if(string.IsNullOrEmpty(strValue))
		{
			return nDefaule;
		}
		
		int val;
		// A failed parse, such as "1.5" or a number beyond int range, returns the default.
		if(!int.TryParse(strValue, out val))
		{
			return nDefaule;
		}
		
		return val;
	}
	
	/// <summary>
	/// 获取Float数据
	/// </summary>
	/// <returns>The float.</returns>
	/// <param name="strSection">String section.</param>
	/// <param name="strKey">String key.</param>
	/// <param name="fDefaule">F defaule.</param>
	public float GetFloat(string strSection, string strKey, float fDefaule)
	{
        string strValue = GetValue(strSection, strKey);
		if(string.IsNullOrEmpty(strValue))
		{
			return fDefaule;
		}
		
		float fValue;
		// float.TryParse uses the current culture, so "1.5" can fail where the decimal separator
		// is a comma, in which case the default is returned.
		if(!float.TryParse(strValue, out fValue))
		{
			return fDefaule;
		}
		
		return fValue;
	}

    /// <summary>
    /// 获取Double数据
    /// </summary>
    /// <returns>The double.</returns>
    /// <param name="strSection">String section.</param>
    /// <param name="strKey">String key.</param>
    /// <param name="dDefault">D default.</param>
    public double GetDouble(string strSection, string strKey, double dDefault)
    {
        string strValue = GetValue(strSection, strKey);
        if (string.IsNullOrEmpty(strValue))
        {
            return dDefault;
        }

        double dValue;
        // Same fallback rule as GetFloat, with double precision.
        if (!double.TryParse(strValue, out dValue))
        {
            return dDefault;
        }

        return dValue;
    }
	
	/// <summary>
	/// 获取字符串数值
	/// </summary>
	/// <returns>The string.</returns>
	/// <param name="strSection">String section.</param>
	/// <param name="strKey">String key.</param>
	/// <param name="strDefault">String default.</param>
	public string GetString(string strSection, string strKey, string strDefault)
	{
		string strValue = GetValue(strSection, strKey);
		
		// An empty stored value also returns strDefault.
		if(string.IsNullOrEmpty(strValue))
		{
			return strDefault;
		}
		
		return strValue;
	}

    public Dictionary<string, Dictionary<string, string>> Data
    {
        // Returns the live dictionary rather than a copy, so changes made through it are seen by
        // later getter calls, and the next non-empty Parse clears it.
        get {
            return m_dicIniData; 
        }
    }
}
