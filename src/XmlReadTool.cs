/*
 * A singleton reader that joins the XmlDocument reader it inherits with a static XmlReadCore, and
 * creates both the first time Instance is read. On the core path, InitEx loads or reuses a parsed
 * root and finds all "item" elements. Find(value) narrows that to the items whose "_id" equals the
 * value, and the GetAttribute overloads read and convert attributes at an index. On the inherited
 * path, InitXmlStringData selects nodes, GetProperty reads from the node at CurrentIndex, and Move
 * advances that index. The element and attribute names that InitEx stores are reused by later Find
 * calls.
 */
using System;
using UnityEngine;

public class XmlReadTool : XmlRead
{
    public static XmlReadTool Instance
    {
        get
        {
            // The core is created only together with the first instance, so both exist or neither
            // does.
            lock (_lock)
            {
                if (mInstance == null)
                {
                    mInstance = new XmlReadTool();
                    _Core = new XmlReadCore();
                }
            }
            return (XmlReadTool.mInstance);
        }
    }

    private static XmlReadTool mInstance = null;
    private static object _lock = new object();
    /// <summary>
    /// Only the last segment, "item", is used as the element name, since Descendants finds it at
    /// any depth.
    /// </summary>
    private const string _XmlDataPath = "root/item";
    private const string _XmlPk = "_id";
    private const string _Int = "System.Int32";
    private const string _Float = "System.Single";
    private string CurrentXmlPath;
    private int CurrentIndex;
    private string _strFindElement = string.Empty;
    private string _strAttributeName = string.Empty;
    private string _strPath = string.Empty;
    private static XmlReadCore _Core;
    private T GetProperty<T>(Enum vEnum)
    {
        return GetProperty<T>(vEnum.ToString());
    }

    public void GetProperty<T>(ref T value, Enum vEnum)
    {
        value = GetProperty<T>(vEnum.ToString());
    }

    public void Move()
    {
        CurrentIndex++;
    }

    /// <summary>
    /// This reads from the node at CurrentIndex in the last Read result and converts it with the
    /// same rules as XmlReadCore.GetTarget: strings come back unchanged, an empty value gives the
    /// default, and int and float are converted, with the default on failure.
    /// </summary>
    protected T GetProperty<T>(string strPropertyName)
    {
        string Result = GetMultiPropertyValue(strPropertyName, CurrentIndex);
        T value = default(T);
        if (value == null)
        {
            return (T)((object)Result);
        }
        string _type = value.GetType().ToString();

        if (Result == string.Empty)
        {
            return value;
        }

        try
        {
            switch (_type)
            {
                case _Int:
                    value = (T)((object)Convert.ToInt32(Result));
                    break;
                case _Float:
                    value = (T)((object)Convert.ToSingle(Result));
                    break;
            }
        }
        catch
        {
            value = default(T);
        }

        return value;
    }

    void InitXmlStringData(string strXmlPath, string strXmlDataPath, string strXmlPK, string strXmlPKValue = "")
    {
        CurrentXmlPath = strXmlPath;
        Init(CurrentXmlPath, false);
        Load();
        // For example ("root/item", "_id", "1001") builds "root/item,_id=1001", and Analyze turns
        // that into XPath. An empty key value selects every item.
        string strReadPath = strXmlPKValue != string.Empty
            ? string.Format("{0},{1}={2}", strXmlDataPath, strXmlPK, strXmlPKValue)
            : string.Format("{0}", strXmlDataPath);
        Read(strReadPath);
    }

    public void InitEx(string xmlPath, ref object vLoader)
    {
        if (_Core == null)
            return;
        _InitValue(xmlPath);
        // A null vLoader means the file is loaded and its root is handed back through vLoader so
        // the caller can cache it. A non-null vLoader is reused without parsing again.
        if (vLoader == null)
        {
            _Core.LoadXml(_strPath);
            vLoader = _Core.GetLoaderInstance();
        }
        else
        {
            _Core.SetLoaderInstance(vLoader);
        }
        _Core.Find(_strFindElement);
    }

    public void Find(string vPrimaryValue)
    {
        if (_Core == null)
            return;

        // An empty value leaves the previous result list as it was.
        if (!string.IsNullOrEmpty(vPrimaryValue))
        {
            _Core.Find(_strFindElement, _strAttributeName, vPrimaryValue);
        }
    }

    public void Find(string vFindElement, string vAttributeName, string vPrimaryValue)
    {
        if (_Core != null)
        {
            _Core.Find(vFindElement, vAttributeName, vPrimaryValue);
        }
    }

    /// <summary>
    /// This counts the core's list, not the inherited _NodeListCount set by Read.
    /// </summary>
    public int GetCount()
    {
        return _Core.Count();
    }

    public void GetValue<T>(ref T value, int nIndex = 0)
    {
        if (_Core == null)
            return;
        value = _Core.GetValue<T>(nIndex);
    }

    public T GetValue<T>(int nIndex = 0)
    {
        if (_Core == null)
            return default(T);

        return _Core.GetValue<T>(nIndex);
    }

    public object GetAttribute(string attrName, Type type, object defValue, int nIndex = 0)
    {
        if (_Core == null)
            return defValue;

        // Unlike the generic overload, this has no try block, so conversion errors reach the
        // caller, and defValue is returned only when _Core is null. Integers greater than 0 read
        // as true, and any type not listed is parsed as an enum name.
        string value = _Core.GetAttrValue(attrName, nIndex);
        switch (type.ToString())
        {
            case "System.String":
                return value;
            case "System.Int32":
                return Convert.ToInt32(value);
            case "System.Boolean":
                return Convert.ToInt32(value) > 0;
            case "System.Single":
                return Convert.ToSingle(value);
            default:
                return Enum.Parse(type, value);
        }
    }

    public T GetAttribute<T>(string attrName, T defValue, int nIndex = 0)
    {
        if (_Core == null)
            return defValue;

        string value = _Core.GetAttrValue(attrName, nIndex);
        // Only a missing attribute returns defValue early. An attribute that is present but empty
        // goes on to conversion.
        if (value == null)
            return defValue;

        string _type = typeof(T).ToString();

        try
        {
            // Booleans are true for any integer greater than 0, so "1" gives true and "0" gives
            // false. Every other T goes through ToInt32 and is then cast, and a failed conversion
            // or cast returns defValue, so "abc" read as int gives defValue.
            switch (_type)
            {
                case "System.String":
                    return (T)((object)value);
                case "System.Boolean":
                    return (T)((object)(Convert.ToInt32(value) > 0));
                case "System.Single":
                    return (T)((object)(Convert.ToSingle(value)));
                default:
                    return (T)((object)(Convert.ToInt32(value)));
            }
        }
        catch { }
        return defValue;
    }

    public void GetAttribute<T>(ref T value, Enum vEnum, int nIndex = 0)
    {
        if (_Core == null)
            return;
        // The enum's name is used as the attribute name. Conversion follows GetTarget, so a
        // missing attribute gives default(T), not a default chosen by the caller.
        value = _Core.GetAttribute<T>(vEnum.ToString(), nIndex);
    }

    public T GetAttribute<T>(Enum vEnum, int nIndex = 0)
    {
        if (_Core == null)
            return default(T);
        return _Core.GetAttribute<T>(vEnum.ToString(), nIndex);
    }

    /// <summary>
    /// With "root/item", the element name becomes "item" and the key attribute "_id". The path
    /// given is stored for InitEx to load.
    /// </summary>
    private void _InitValue(string strPath)
    {
        _strPath = strPath;
        string strDataPath = _XmlDataPath;
        _strAttributeName = _XmlPk;
        string[] vTempPath = strDataPath.Split('/');
        if (vTempPath.Length > 1)
        {
            strDataPath = vTempPath[vTempPath.Length - 1];
        }
        _strFindElement = strDataPath;
    }
}
