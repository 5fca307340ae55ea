/*
 * Reads XML through LINQ to XML. LoadXml parses a Resources TextAsset into the root element
 * _xLoader, or SetLoaderInstance reuses a root that was parsed before. Find queries descendants by
 * element name, filtered by an attribute value if one is given, and copies the matches into _List.
 * GetValue and GetAttribute then read text or an attribute from the element at an index in _List
 * and convert it with GetTarget. Find needs a root, so LoadXml or SetLoaderInstance must come
 * first.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

public class XmlReadCore
{
    private XElement _xLoader;
    private IEnumerable<XElement> _Query;
    private XAttribute _Attribute;
    private List<XElement> _List = new List<XElement>();
    public bool LoadXml(string strResourcePath)
    {
        return LoadResourceXmlEx(strResourcePath, ref _xLoader);
    }

    public object GetLoaderInstance()
    {
        return _xLoader;
    }
    public void SetLoaderInstance(object vObject)
    {
        _xLoader = (XElement)vObject;
    }
    /// <summary>
    /// Descendants matches the name at any depth, not only among direct children.
    /// </summary>
    public void Find(string strXmlPath)
    {
        ASSET_String(strXmlPath);
        _Query = _xLoader.Descendants(strXmlPath);
        InitList();
    }

    public void Find(string strXmlPath, string strAttributeName, string strAttributeValue)
    {
        ASSET_String(strXmlPath);
        ASSET_String(strAttributeName);
        ASSET_String(strAttributeValue);
        // Matches by exact string. An element that lacks the attribute does not match.
        _Query = _xLoader.Descendants(strXmlPath).Where<XElement>(el => (string)el.Attribute(strAttributeName) == strAttributeValue);
        InitList();
    }

    public int Count()
    {
        return _List != null ? _List.Count : 0;
    }

    public T GetValue<T>(int nIndex)
    {
        return GetValueByIndex<T>(nIndex);
    }

    public T GetAttribute<T>(string strAttributeName, int nIndex = 0)
    {
        return GetAttributeByIndex<T>(strAttributeName, nIndex);
    }

    private XmlNodeReader LoadResourceXml(string strResourcePath)
    {
        if (string.IsNullOrEmpty(strResourcePath))
        {
            throw (new Exception("strResourcePath is Null Or Empty"));
        }
        // The text after the first '.' is dropped, so "Xml/buff.xml" loads "Xml/buff".
        strResourcePath = strResourcePath.Split('.')[0];
        XmlDocument vXmlDocument = new XmlDocument { XmlResolver = null };
        try
        {
            TextAsset vAsset = (TextAsset)Resources.Load(strResourcePath);
            vXmlDocument.LoadXml(vAsset.text);
        }
        catch
        {
            throw (new Exception("Load Resources Xml Path File Error!"));
        }

        //读取器的对象初始化、文档节点初始化
        return new XmlNodeReader(vXmlDocument);
    }

    private bool LoadResourceXmlEx(string strResourcePath, ref XElement vLoader)
    {
        if (string.IsNullOrEmpty(strResourcePath))
        {
            throw (new Exception("strResourcePath is Null Or Empty"));
        }
        strResourcePath = strResourcePath.Split('.')[0];
        TextReader reader = null;
        try
        {
            TextAsset vAsset = (TextAsset)Resources.Load(strResourcePath);
            reader = new StringReader(vAsset.text);
        }
        catch
        {
            throw (new Exception(string.Format("Load Resources Xml Path File Error! {0}", strResourcePath)));
        }

        if (reader != null)
        {
            try
            {
                vLoader = XElement.Load(reader);
                reader.Close();
            }
            catch (Exception e)
            {
                // Parse errors are rethrown with the original stack trace in front of the message
                // and the path after it.
                throw (new Exception(string.Format("{0}Load Resources Xml Error! {1}", e.StackTrace, strResourcePath)));
            }
            return true;
        }
        return false;
    }
    private void ASSET_String(string vStrValue)
    {
        if (string.IsNullOrEmpty(vStrValue))
        {
            throw (new Exception("String is Null or Empty!"));
        }
    }

    /// <summary>
    /// A null default means T is a reference type, and the raw string is cast to T, which only
    /// works for string. For value types, an empty string gives default(T), int and float are
    /// converted, and any other value type stays at its default. For example, "12" as int gives 12
    /// and "abc" as int gives 0.
    /// </summary>
    private T GetTarget<T>(string vData)
    {
        T value = default(T);
        if (value == null)
        {
            return (T)((object)vData);
        }
        string _type = value.GetType().ToString();

        if (vData == string.Empty)
        {
            return value;
        }
        try
        {
            switch (_type)
            {
                case "System.Int32":
                    value = (T)((object)Convert.ToInt32(vData));
                    break;
                case "System.Single":
                    value = (T)((object)Convert.ToSingle(vData));
                    break;
            }
        }
        catch
        {
            value = default(T);
        }
        return value;
    }

    private void InitList()
    {
        // ToList copies the query once, so later index reads work on a fixed list.
        _List = _Query.ToList<XElement>();
    }
    private XElement GetElementByIndex(int nIndex)
    {
        // An index past the end returns null. GetValueByIndex then uses an empty string, and
        // GetAttributeByIndex catches it and uses an empty string.
        return _List != null && nIndex < _List.Count ? _List[nIndex] : null;
    }

    private T GetValueByIndex<T>(int nIndex)
    {
        // A missing element gives an empty string, so value types come back as their default.
        string strResult = string.Empty;
        XElement element = GetElementByIndex(nIndex);
        if (element != null)
            strResult = element.Value;
        return GetTarget<T>(strResult);
    }

    public T GetAttributeByIndex<T>(string strAttributeName, int nIndex)
    {
        string strResult = string.Empty;
        try
        {
            // A null element from an index past the end throws here and is caught. That, or a
            // missing attribute, leads to default(T) for value types.
            _Attribute = GetElementByIndex(nIndex).Attribute(strAttributeName);
            if (_Attribute != null)
            {
                strResult = _Attribute.Value;
            }
        }
        catch
        {
            strResult = string.Empty;
        }

        return GetTarget<T>(strResult);
    }

    /// <summary>
    /// This returns null rather than an empty string when the element or the attribute is missing,
    /// so callers can tell "absent" apart from "empty".
    /// </summary>
    public string GetAttrValue(string attrName, int nIndex)
    {
        try
        {
            XAttribute xa = GetElementByIndex(nIndex).Attribute(attrName);
            if (xa != null)
            {
                return xa.Value;
            }
        }
        catch { }
        return null;
    }
    private string CombieFileName(string vstrXmlPath)
    {
        // This keeps the second segment, so "a/b/c" gives "b". A path with no '/' throws
        // IndexOutOfRangeException.
        vstrXmlPath = vstrXmlPath.Split('/')[1];
        return vstrXmlPath;
    }


}
