/*
 * Reads an XML TextAsset from Resources into a single static XmlDocument and selects nodes with a
 * short "path,attr=value" syntax, which Analyze turns into XPath. The calls go in order: Init
 * loads the asset, Load parses it, Read selects nodes, and the property getters read attributes.
 * Read stores the match count. When exactly one node matches, it also sets _Node, so
 * GetSinglePropertyValue can read it directly. GetMultiPropertyValue switches _Node to the node at
 * the index it is given.
 */
using System;
using System.Xml;
using UnityEngine;
using System.Collections;

/// <summary>
/// Xml配置文件读取类
/// </summary>
public class XmlRead
{
    /// <summary>
    /// 读取路径类型
    /// </summary>
    public enum PathType
    {
        Persistent,
        Resource
    }

    /// <summary>
    /// The document is static, so every XmlRead instance shares it, and loading one file replaces
    /// it for all of them. A null XmlResolver keeps external resources from being resolved.
    /// </summary>
    private static XmlDocument _xmlDoc = new XmlDocument { XmlResolver = null };
    private PathType _CurPathType = PathType.Resource;
    private bool _IsMultiResult = true;

    private string _Path = string.Empty;

    private XmlNodeList _NodeList;
    private XmlNode _Node;
    private XmlAttributeCollection _Attributes;

    private int _NodeListCount;

    private string _FullPath;
    private string _fileAddress;
    private TextAsset _BufferData;

    private string[] SplitStringList;


    /// <summary>
    /// Both branches do the same thing: they keep the text before the first '.', so
    /// "Config/buff.xml" loads "Config/buff", because Resources.Load takes paths without an
    /// extension.
    /// </summary>
    public void Init(string vPath, bool ReSetBuffer = false)
    {
        _Path = vPath;
        if (!ReSetBuffer && _BufferData != null)
        {
            SplitStringList = _Path.Split('.');
            if (SplitStringList.Length == 0)
                return;

            _BufferData = (TextAsset)Resources.Load(SplitStringList[0]);
        }
        else
        {
            SplitStringList = _Path.Split('.');
            if (SplitStringList.Length == 0)
                return;

            _BufferData = (TextAsset)Resources.Load(SplitStringList[0]);
        }
    }
    /// <summary>
    /// 从Xml文本中加载
    /// </summary>
    /// <param name="vTextAsset">Xml文本</param>
    /// <returns></returns>
    public bool Load(string vTextAsset)
    {
        // A null or empty input throws, but an XML parse error only makes the method return false.
        if (string.IsNullOrEmpty(vTextAsset))
        {
            throw (new Exception("vStrPath is Null or Empty"));
        }

        if (_xmlDoc == null)
        {
            throw (new Exception("XmlDoc is Null"));
        }

        bool Result = false;

        try
        {
            _xmlDoc.LoadXml(vTextAsset);
            Result = true;
        }
        catch
        {
            Result = false;
        }

        return Result;
    }

    public bool Load()
    {
        if (_BufferData == null)
        {
            return false;
        }

        return Load(_BufferData.text);
    }

    public void Read(string vPath)
    {
        ///资源释放
        _Node = null;
        // Results from the previous Read are dropped so that stale nodes cannot be read.
        _NodeList = null;

        _IsMultiResult = true;
        ReadSwitch(vPath, ref _NodeList, ref _Node);
    }

    public bool IsReadValid()
    {
        return _Node == null && _NodeList == null ? false : true;
    }

    public string GetSinglePropertyValue(string PropertyName)
    {
        if (_Node == null)
        {
            return string.Empty;
        }

        int nIndex;
        bool bFound = false;

        _Attributes = _Node.Attributes;
        ///匹配属性名称
        for (nIndex = 0; nIndex < _Attributes.Count; nIndex++)
        {
            // Names are compared exactly and case-sensitively. If no attribute matches, an empty
            // string is returned.
            if (_Attributes.Item(nIndex).Name.Equals(PropertyName))
            {
                bFound = true;
                break;
            }
        }

        return bFound ? _Attributes.Item(nIndex).Value : string.Empty;
    }

    public string GetMultiPropertyValue(string PropertyName, int nIndex = 0)
    {
        // The index is checked against the count from the last Read. Setting _Node is a side
        // effect, so later GetValue calls read this node.
        if (nIndex + 1 > _NodeListCount || nIndex < 0)
        {
            return string.Empty;
        }

        ///将当前比较节点指定为当前所选节点
        _Node = _NodeList[nIndex];

        return GetSinglePropertyValue(PropertyName);
    }



    public string GetValue()
    {
        return _Node != null ? _Node.InnerText : string.Empty;
    }

    public int GetMultiPropertyValueInt(string PropertyName, int nIndex = 0)
    {
        string Result = GetMultiPropertyValue(PropertyName, nIndex);
        int value;
        try
        {
            value = int.Parse(Result);
        }
        catch
        {
            // A missing attribute, an empty value and a non-numeric value all come back as -1.
            value = -1;
        }
        return value;
    }

    public int GetCount()
    {
        return _NodeListCount;
    }

    public void XmlToArrary<T>(ref ArrayList vList)
    {
    }

    private void ReadXml(string vPath, ref XmlNodeList vNodeList)
    {
        if (string.IsNullOrEmpty(vPath))
        {
            return;
        }

        if (Analyze(ref vPath))
        {
            ///按路径选取子节点
            vNodeList = _xmlDoc.SelectNodes(vPath);
        }
    }

    private void ReadSwitch(string vPath, ref XmlNodeList vNodeList, ref XmlNode vNode)
    {
        ReadXml(vPath, ref vNodeList);
        _NodeListCount = vNodeList != null ? vNodeList.Count : 0;

        /// 只有一个子类
        if (_NodeListCount == 1)
        {
            _IsMultiResult = false;
            vNode = vNodeList[0];
        }
    }

    virtual protected bool Analyze(ref string vPath)
    {
        string[] vTemps = vPath.Split(',');
        if (vTemps.Length < 1)
        {
            return false;
        }

        CombineSymbol(ref vTemps[0], "/");

        if (vTemps.Length == 1)
        {
            vPath = vTemps[0];
        }
        else
        {
            string[] vSubTemps = vTemps[1].Split('=');
            if (vSubTemps.Length < 2)
            {
                return false;
            }

            vPath = string.Format("{0}[@{1}={2}]", vTemps[0], vSubTemps[0], vSubTemps[1]);
        }

        return true;
    }

    /// <summary>
    /// The symbol is added in front only when the source does not already start with it.
    /// </summary>
    private void CombineSymbol(ref string vSource, string vSymbol)
    {
        if (vSource.IndexOf(vSymbol) != 0)
        {
            vSource = string.Format("{0}{1}", vSymbol, vSource);
        }
    }
}
