/*
 * Holds the string keys of game events, grouped by feature: UI, campaigns, mail, chips, heroes,
 * items, battle, network, store, rewards and notices. The key is each field's value, not its name.
 * The two can differ, as with ON_LEADER_SKILL_CHANGE, whose value is ON_SKILL_CHANGE, and the two
 * fade fields below.
 */
namespace LorviVo
{
    /// <summary>
    /// The fields are static readonly rather than const, so their values are set when the type
    /// initializes and cannot serve as switch case labels or attribute arguments.
    /// </summary>
    public class CEventID
    {
        //界面相关
        public static readonly string ON_UI_FORM_CLOSED = "ON_UI_FORM_CLOSED";
        /// <summary>
        /// Apart from the cases noted in the overview and at the fade fields, each value is spelled
        /// exactly like its field name.
        /// </summary>
        public static readonly string ON_VIDEO_PLAY_END = "ON_VIDEO_PLAY_END";
        public static readonly string ON_DECOMPRESS_END = "ON_DECOMPRESS_END";
        /// <summary>
        /// These two values drop the ON_ prefix their field names carry, so a key built from the
        /// field name would not match.
        /// </summary>
        public static readonly string ON_UI_StartFadeIn = "UI_StartFadeIn";
        public static readonly string ON_UI_StartFadeOut = "UI_StartFadeOut";
        public static readonly string ON_ACHIVE_BTN_CLICK = "ON_ACHIVE_BTN_CLICK";
        public static readonly string ON_CampaignClose = "ON_CampaignClose";
        public static readonly string SET_CAMPAIGN_REWARD_DOT = "SET_CAMPAIGN_REWARD_DOT";
        public static readonly string SET_SECTION_REWARD_DOT = "SET_SECTION_REWARD_DOT";
        public static readonly string SET_CAMPAIGN_REFRESH_DOT = "SET_CAMPAIGN_REFRESH_DOT";
        public static readonly string ON_LOGIN_LOAD_FINISH = "ON_LOGIN_LOAD_FINISH";
        /// <summary>
        /// Values keep mixed case where written, as in ON_CameraCapture and ON_CampaignClose, so
        /// upper-casing a name to build a key gives a different string.
        /// </summary>
        public static readonly string ON_CameraCapture = "ON_CameraCapture";
        //关卡
        public static readonly string ON_RECV_CAMPAIGN_SELECTION_DATA = "ON_RECV_CAMPAIGN_SELECTION_DATA";
        //邮箱
        public static readonly string ON_RECV_MAIL_DATA = "ON_RECV_MAIL_DATA";

        //游戏流程
        public static readonly string ON_GAME_START = "ON_GAME_START";
        //兵装
        public static readonly string ON_CHIP_CHANGE = "ON_CHIP_CHANGE";
        public static readonly string ON_CHIP_LEVEL_UPDATE = "ON_CHIP_LEVEL_UPDATE";
        public static readonly string ON_CHIP_STAR_UPDATE = "ON_CHIP_STAR_UPDATE";
        //英雄
        public static readonly string ON_HERO_STAR_UP = "ON_HERO_STAR_UP";
        public static readonly string ON_HERO_BREAK_THROUGHT = "ON_HERO_BREAK_THROUGHT";
        public static readonly string ON_DNA_FX = "ON_DNA_FX";
        public static readonly string ON_HERO_STAR_UPDATE = "ON_HERO_STAR_UPDATE";
        public static readonly string ON_ACTOR_SWITCH = "ON_ACTOR_SWITCH";
        //物品
        public static readonly string ON_ITEM_NUM_UPDATE = "ON_ITEM_NUM_UPDATE";

        //周奖励
        public static readonly string ON_WEEKLY_REWARD_REFRESH = "ON_WEEKLY_REWARD_REFRESH";

        public static readonly string ON_CHAT_REP = "ON_CHAT_REP";

        //兵装
        public static readonly string WEAPON_CHIP_PANNEL_CLOSE = "WEAPON_CHIP_PANNEL_CLOSE";
        //技能
        public static readonly string SKILL_PANNEL_CLOSE = "SKILL_PANNEL_CLOSE";
        //CampaignBasePanel
        public static readonly string ON_CAMPAIGN_CREATE_FINISH = "ON_CAMPAIGN_CREATE_FINISH";
        public static readonly string ON_CAMPAIGN_SELECTION_CREATE_FINISH = "ON_CAMPAIGN_SELECTION_CREATE_FINISH";
        //扫荡
        public static readonly string ON_CAMPAIGN_SWEEP_REP = "ON_CAMPAIGN_SWEEP_REP";
        public static readonly string ON_CAMPAIGN_RANK_QUERY_REP = "ON_CAMPAIGN_RANK_QUERY_REP";
        /// <summary>
        /// No two fields in the class share a value. A new field should keep that, or two names
        /// would stand for one key.
        /// </summary>
        public static readonly string ON_CAMPAIGN_BUY_COUNT_REP = "ON_CAMPAIGN_BUY_COUNT_REP";




        //游戏中战斗消息
        //角色切换
        public static readonly string ON_ACTOR_SWITCH_BEGIN = "ON_ACTOR_SWITCH_BEGIN";
        //技能释放
        public static readonly string ON_SKILL_RELEASE = "ON_SKILL_RELEASE";
        //战斗开始
        public static readonly string ON_BATTLE_START = "ON_BATTLE_START";
        //战斗结束
        public static readonly string ON_BATTLE_END = "ON_BATTLE_END";
        //刷新敌人
        public static readonly string ON_REFRESH_ENEMY_START = "ON_REFRESH_ENEMY_START";
        //角色死亡
        public static readonly string ON_ACTOR_DEATH = "ON_ACTOR_DEATH";

        //网络状态改变
        public static readonly string ON_NET_STATE_CHANGE = "ON_NET_STATE_CHANGE";
        //任务更新
        public static readonly string ON_TASK_UPDATE = "ON_TASK_UPDATE";
        //配置加载完成
        public static readonly string ON_CONFIG_LOAD_FNISHI = "ON_CONFIG_LOAD_FNISHI";
        //店铺
        //看板娘选择
        public static readonly string ON_STORE_CHARACTER_SELECT = "ON_STORE_CHARACTER_SELECT";
        public static readonly string ON_STORE_CHARACTER_VIRTRUL_SELECT = "ON_STORE_CHARACTER_VIRTRUL_SELECT";
        //创建角色
        public static readonly string ON_CREATE_ROLE = "ON_CREATE_ROLE";

        /// <summary>
        /// These internal fields are visible only inside this assembly, unlike the public ones
        /// around them.
        /// </summary>
        internal static readonly string ON_ANDROID_PERMISSION_REQ = "ON_ANDROID_PERMISSION_REQ";
        internal static readonly string ON_MAX_PLATFORM_ENDE = "ON_MAX_PLATFORM_ENDE";
        //玩家使用兑换码
        public static readonly string ON_ACTIVE_USE_CODE = "ON_ACTIVE_USE_CODE";
        //领袖技能改变了
        public static readonly string ON_LEADER_SKILL_CHANGE = "ON_SKILL_CHANGE";

        /// <summary>
        /// Like the other internal keys, this one cannot be read through this class from another
        /// assembly.
        /// </summary>
        internal static readonly string ON_GIFT_PANEL_CLOSE = "ON_GIFT_PANEL_CLOSE";
        //城镇升级
        public static readonly string ON_OUT_TOWN_LEVELUP = "ON_OUT_TOWN_LEVELUP";
        //活动奖励
        public static readonly string ON_ACTIVE_REWARD = "ON_ACTIVE_REWARD";
        //VIP奖励
        public static readonly string ON_VIP_REWARD = "ON_VIP_REWARD";

        //英雄交互
        internal static readonly string ON_HERO_INTERACT = "ON_HERO_INTERACT";
        //系统公告推送
        public static readonly string ON_SYSTEM_NOTICE_PUSh = "ON_SYSTEM_NOTICE_PUSh";
        //聊天消息推送
        public static readonly string ON_CHAT_MSG_RECV = "ON_CHAT_MSG_RECV";
    }
}
