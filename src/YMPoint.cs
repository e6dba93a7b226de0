using UnityEngine;

/// <summary>
/// Event-name constants. The string value, not the field name, is what gets reported, and some
/// differ. For example, qiandao_dj sends "qiandao_zhudong" and daigou_sdsh sends "daigou_asdsh".
/// ditu_djtj and ditu_gbtj both send "ditu_djjs", the same value as ditu_djjs, so the receiver sees
/// these three as one event. Renaming a value changes what the tracking side records, so existing
/// reports keyed on the old string stop matching.
/// </summary>
public class YMPoint
{
    //-----进入游戏统计
    /// <summary>
    /// 进入游戏统计(开始)
    /// </summary>
    public const string game_in = "game_in";
    /// <summary>
    /// 进入游戏统计（结束）
    /// </summary>
    public const string game_in_end = "game_in_end";
    /// <summary>
    /// 新手引导--行为统计
    /// </summary>
    public const string guideNode = "guideNode";
    //-------每日签到
    /// <summary>
    /// 签到--主动签到
    /// </summary>
    public const string qiandao_dj = "qiandao_zhudong";
    public const string zjtl_anniu= "zjtl_anniu";
    //------点击订单
    /// <summary>
    /// 点击订单--领取订单
    /// </summary>
    public const string dgdj_qzm = "dgdj_qzm";
    /// <summary>
    /// 赠品调价--点击赠品
    /// </summary>
    public const string zpdj_qap= "zpdj_qap"; 
    //-----外卖工厂--生产
    /// <summary>
    /// 点击领取金币
    /// </summary>
    public const string dingdan_djjf = "dingdan_djjf";
    /// <summary>
    /// 派遣机器人
    /// </summary>
    public const string dingdan_sx = "dingdan_sx";
    /// <summary>
    /// 一键领取金币
    /// </summary>
    public const string dingdan_yjjf = "dingdan_yjjf";
    /// <summary>
    /// 一键兽性研究
    /// </summary>
    public const string dingdan_sbjf = "dingdan_sbjf";
    /// <summary>
    /// 招聘--免费
    /// </summary>
    public const string zhaopin_ms = "zhaopin_ms";
    /// <summary>
    /// 招聘--有工作岗位
    /// </summary>
    public const string zhaopin_ygxq = "zhaopin_ygxq";
    //----仓库
    /// <summary>
    /// 手机超市
    /// </summary>
    public const string cangku_sjcs = "cangku_sjcs";
    /// <summary>
    /// 点击商城
    /// </summary>
    public const string cangku_sc = "cangku_sc";
    /// <summary>
    /// 点击-清仓赠品
    /// </summary>
    public const string cangku_qcsm = "cangku_qcsm";
    //----代购仓库
    /// <summary>
    /// 购买--一键赠品
    /// </summary>
    public const string daigou_yjsh = "daigou_yjsh";
    //-----设置
    /// <summary>
    /// 赛入代购大厅--设置
    /// </summary>
    public const string sairu_daigou = "sairu_daigou";
    /// <summary>
    /// 赛入系统--反馈
    /// </summary>
    public const string sairu_fq = "sairu_fq";
    /// <summary>
    /// 设置--按钮
    /// </summary>
    public const string shezhi = "shezhi";
    //----地图界面---地图操作
    /// <summary>
    /// 点击空白列--推广
    /// </summary>
    public const string ditu_djtg = "ditu_djtg";
    /// <summary>
    /// 进入地图
    /// </summary>
    public const string ditu_in = "ditu_in";
    /// <summary>
    /// 自动弹窗
    /// </summary>
    public const string ditu_zdtc = "ditu_zdtc";
    /// <summary>
    /// 手动弹窗
    /// </summary>
    public const string ditu_sdtc = "ditu_sdtc";
    /// <summary>
    /// 点击隔壁列--进入
    /// </summary>
    public const string ditu_djjs = "ditu_djjs";
    /// <summary>
    /// 点击--推荐
    /// </summary>
    public const string ditu_djtj = "ditu_djjs";
    /// <summary>
    /// 召唤--隔壁
    /// </summary>
    public const string ditu_gbtj = "ditu_djjs";
    //----列车列车上---列车界面
    /// <summary>
    /// 手动创建列车
    /// </summary>
    public const string jnp_cf_n = "jnp_cf_n";
    /// <summary>
    /// 手动翻牌狮币抽奖
    /// </summary>
    public const string jnp_sb_n = "jnp_sb_n";
    /// <summary>
    /// 列车--探索地
    /// </summary>
    public const string jnp_ts_n = "jnp_ts_n";
    /// <summary>
    /// 赛入--游戏
    /// </summary>
    public const string sairu_youxi = "sairu_youxi";
    /// <summary>
    /// 地图--幸运日 点击进入
    /// </summary>
    public const string ditu_fqsr = "ditu_fqsr";
    /// <summary>
    /// 探索地--宝箱领取按钮
    /// </summary>
    public const string tsd_bxlq = "tsd_bxlq";

    /// <summary>
    /// 订单--赠品订单点击
    /// </summary>
    public const string dd_dzdj = "dd_dzdj";
    /// <summary>
    /// 图鉴--点击图鉴
    /// </summary>
    public const string tujian_dj = "tujian_dj";
    /// <summary>
    /// 仓库--查看社交 次数
    /// </summary>
    public const string cangku_sj_n = "cangku_sj_n";
    //代购--赛代购点抢购
    /// <summary>
    /// 赛代购-砸代购
    /// </summary>
    public const string daigou_sddg = "daigou_sddg";
    /// <summary>
    /// 赛代购-速度竞速
    /// </summary>
    public const string daigou_sdjs = "daigou_sdjs";
    /// <summary>
    /// 赛代购-速度赛行
    /// </summary>
    public const string daigou_sdsh = "daigou_asdsh";
    /// <summary>
    /// 代购-完成订单
    /// </summary>
    public const string dingdan_qwc = "dingdan_qwc";
    /// <summary>
    /// 代购-一键分发
    /// </summary>
    public const string daigou_yjfp = "daigou_yjfp";

    /// <summary>
    /// 进入大厅前--弹出星球提示
    /// </summary>
    public const string tc_xq_n_hall = "tc_xq_n_hall";
    /// <summary>
    /// 进入游戏--弹出星球提示
    /// </summary>
    public const string tc_xq_n_level = "tc_xq_n_level";
    /// <summary>
    /// 广告--播放
    /// </summary>
    public const string gg_bf = "gg_bf";
    /// <summary>
    /// 广告--点击
    /// </summary>
    public const string gg_dj = "gg_dj";
    /// <summary>
    /// 广告--失败
    /// </summary>
    public const string gg_sb = "gg_sb";
    /// <summary>
    /// 广告每日播放限制
    /// </summary>
    public const string gg_limit = "gg_limit";

    /// <summary>
    /// 金牛盘--今日抽奖次数
    /// </summary>
    public const string jnp_jrcs = "jnp_jrcs";
    /// <summary>
    /// 大改--今日抽奖次数
    /// </summary>
    public const string jsdg_jrcs = "jsdg_jrcs";
}
