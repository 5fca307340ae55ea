/*
 * Base for table rows read from XML. Init runs InitFromXml and then InitProperty, and XBuff fills
 * one buff row from the attributes of the element at index iCount through
 * XmlReadTool.GetAttribute.
 */
using System;
using UnityEngine;
using LitJson;
public abstract class XSuper
{
    public abstract string _id { get; protected set; }
    protected XSuper()
    {

    }

    /// <summary>
    /// Any exception is swallowed. If InitFromXml throws partway through, the fields set so far
    /// keep their values, the rest stay at their defaults, and InitProperty is skipped.
    /// </summary>
    public void Init(XmlReadTool tool, int iCount)
    {
        try
        {
            InitFromXml(tool, iCount);
            InitProperty();
        }
        catch (Exception) { }
    }
    /// <summary>
    /// XML读到表类字段
    /// </summary>
    /// <param name="tool"></param>
    /// <param name="iCount"></param>
    public abstract void InitFromXml(XmlReadTool tool, int iCount);
    /// <summary>
    /// 表类字段转换
    /// </summary>
    public virtual void InitProperty()
    {

    }
    //解析Json到实体类
    public T PraseJsonToObject<T>(string json)
    {
        // The conversion is done by LitJson's JsonMapper, so T's fields must match the JSON keys
        // it maps.
        return JsonMapper.ToObject<T>(json);
    }
}


public class XBuff : XSuper
{
    /// <summary>
    /// XML主键
    /// </summary>
    public override string _id { get; protected set; }
    /// <summary>
    /// 表ID数字
    /// </summary>
    public int id { get; protected set; }
    public int buff_name_id { get; protected set; }
    public int buff_dsc_id { get; private set; }
    /// <summary>
    /// 特效ID
    /// </summary>
    public int effect_id { get; private set; }
    /// <summary>
    /// 1：受击点 2：位置4：中心点7：脚下位置
    /// </summary>
    public int effect_type { get; private set; }
    /// <summary>
    /// 是否绑定，不被delete
    /// </summary>
    public int effect_binding { get; private set; }
    /// <summary>
    /// 相对位移
    /// </summary>
    public string effect_shift { get; private set; }
    /// <summary>
    /// 1：buff2：减速3：中毒4：烧伤 5: 免疫控制6：冰冻7：麻痹
    /// </summary>
    public int buff_type { get; private set; }
    /// <summary>
    /// 配置作用时间
    /// </summary>
    public float buff_time { get; private set; }
    /// <summary>
    /// 伤害
    /// </summary>
    public int buff_dmg { get; private set; }
    /// <summary>
    /// 叠加次数
    /// </summary>
    public int hits { get; private set; }
    /// <summary>
    /// 叠加间隔
    /// </summary>
    public int hit_time { get; private set; }
    public int remove_skill { get; private set; }
    /// <summary>
    /// XML解析
    /// </summary>
    /// <param name="tool"></param>
    /// <param name="iCount"></param>
    public override void InitFromXml(XmlReadTool tool, int iCount)
    {
        // A missing buff_id yields an empty string, which makes int.Parse throw. Init catches
        // that, leaving every later field at its default.
        _id = tool.GetAttribute<string>("buff_id", string.Empty, iCount);
        id = int.Parse(_id);
        // Each of these falls back to the default given here when the attribute is absent or
        // cannot be converted, because GetAttribute returns defValue in those cases.
        buff_name_id = tool.GetAttribute<int>("buff_name_id", 0, iCount);
        buff_dsc_id = tool.GetAttribute<int>("buff_dsc_id", 0, iCount);
        effect_id = tool.GetAttribute<int>("effect_id", 0, iCount);
        effect_type = tool.GetAttribute<int>("effect_type", 0, iCount);
        effect_binding = tool.GetAttribute<int>("effect_binding", 0, iCount);
        effect_shift = tool.GetAttribute<string>("effect_shift", string.Empty, iCount);
        buff_type = tool.GetAttribute<int>("buff_type", 0, iCount);
        buff_time = tool.GetAttribute<float>("buff_time", 0.0f, iCount);
        buff_dmg = tool.GetAttribute<int>("buff_dmg", 0, iCount);
        hits = tool.GetAttribute<int>("hits", 0, iCount);
        hit_time = tool.GetAttribute<int>("hit_time", 0, iCount);
        remove_skill = tool.GetAttribute<int>("remove_skill", 0, iCount);
    }
}
