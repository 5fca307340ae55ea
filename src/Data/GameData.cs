/*
 * Loads the level and setting tables from XML once, in the constructor of the GameData singleton.
 * Levels stay a list in file order, and settings go into a dictionary keyed by nID. Load points
 * the shared XmlReadTool at a file, then builds one row object per counted row with new T() and
 * hands it the tool and its row index. The conf row classes read their fields for that index in
 * InitFromXml.
 */
using System.Collections.Generic;

/// <summary>
/// The level and setting tables, read from Resources when the singleton is created.
/// </summary>
public class GameData : Framework.Singleton<GameData>
{
    public List<conf.t_Level> lvConfgs;
    Dictionary<int, conf.t_Setting> m_settings = new Dictionary<int, conf.t_Setting>();

    public GameData()
    {
        // List positions follow file order, not nID, so finding a level by nID means matching the
        // field.
        lvConfgs = Load<conf.t_Level>("Config/t_level.xml");
        // A later row with the same nID replaces an earlier one, because the indexer overwrites
        // instead of throwing.
        foreach (conf.t_Setting s in Load<conf.t_Setting>("Config/t_setting.xml"))
            m_settings[s.nID] = s;
    }

    // One row per root/item element, in file order.
    static List<T> Load<T>(string path) where T : XSuper, new()
    {
        object loader = null;
        XmlReadTool tool = XmlReadTool.Instance;
        // InitEx must run before GetCount and the row reads, since they all work on the file it
        // was just given.
        tool.InitEx(path, ref loader);
        List<T> rows = new List<T>();
        // An empty file gives an empty list.
        for (int i = 0; i < tool.GetCount(); i++)
        {
            T row = new T();
            row.Init(tool, i);
            rows.Add(row);
        }
        return rows;
    }

    public conf.t_Setting GetSettingByID(int id)
    {
        conf.t_Setting setting;
        // An unknown id gives null instead of throwing, so callers must check the result.
        return m_settings.TryGetValue(id, out setting) ? setting : null;
    }
}

namespace conf
{
    public class t_Level : XSuper
    {
        public override string _id { get; protected set; }
        public int nID;
        public string strLineData;
        // Star thresholds in percent of the outline length.
        public int nOneStar;
        public int nTwoStar;
        public int nThreeStar;

        public override void InitFromXml(XmlReadTool tool, int iCount)
        {
            _id = tool.GetAttribute<string>("_id", string.Empty, iCount);
            nID = tool.GetAttribute<int>("nID", 0, iCount);
            strLineData = tool.GetAttribute<string>("strLineData", string.Empty, iCount);
            nOneStar = tool.GetAttribute<int>("nOneStar", 0, iCount);
            nTwoStar = tool.GetAttribute<int>("nTwoStar", 0, iCount);
            nThreeStar = tool.GetAttribute<int>("nThreeStar", 0, iCount);
        }
    }

    public class t_Setting : XSuper
    {
        public override string _id { get; protected set; }
        public int nID;
        public float fVal2;

        public override void InitFromXml(XmlReadTool tool, int iCount)
        {
            _id = tool.GetAttribute<string>("_id", string.Empty, iCount);
            nID = tool.GetAttribute<int>("nID", 0, iCount);
            fVal2 = tool.GetAttribute<float>("fVal2", 0f, iCount);
        }
    }
}
