/*
 * Holds game-wide settings and names as public static fields, so any code can read and reassign
 * them at runtime. It groups timing values, PlayerPrefs keys for the shake and bloom switches, and
 * asset names whose "_effectpkg" or "_modelpkg" suffix lets FilePath.GetAssetType resolve their
 * type. It also holds attachment point and head-display node names, unit-conversion factors,
 * bundle index paths and integer event ids.
 */
using System;
using UnityEngine;

public static class GlobalVariable
{
    public static float g_fAssetKeepTime = 30.0f;
	public static bool isResourcePath = true;		//区分局域网和本机资源寻址

    //==============抖动开关功能=================
    public static bool BShake = true;
    /// <summary>
    /// PlayerPrefs key read by GlobalFunction.InitSetting, where a stored "0" turns BShake off;
    /// renaming the key makes earlier saved choices unreachable.
    /// </summary>
    public static string key_shake = "shake";

    //==============Bloom开关功能=================
    public static bool BBloom = true;
    public static string key_bloom = "bloom";
    
    //==============加密使用==============
	public static int enCrype = 16843009;
	
	/// <summary>
	/// The "_effectpkg" suffix makes FilePath.GetAssetType return Effect, so
	/// FilePath.GetResourcePath resolves this name to
	/// "ResEffect/EffectPKG/eff_ui_HudText_effectpkg".
	/// </summary>
	public static string HudTextName = "eff_ui_HudText_effectpkg";

	//crossfade时间
	public static float ANIM_CROSS_TIME = 0.1f;
	/// <summary>
	/// The "_modelpkg" suffix resolves through FilePath.GetResourcePath to
	/// "ResModel/ModelPKG/modelbase_modelpkg".
	/// </summary>
	public static string UNIT_COMMON_BASE = "modelbase_modelpkg";       //单位基础点
	public static string UNIT_POINT = "point_modelpkg";                 //单位基础特效挂点 
	
	//角色头顶相关
	public static string UNIT_HEAD_TEXT = "Text";
	public static string UNIT_HEAD_BLOODBAR = "BloodBar";               //状态栏血条
	public static string UNIT_HEAD_TITLE = "Title";                     //状态栏称呼
	public static string UNIT_HEAD_NAME = "Name";                       //状态栏名字
	public static string UNIT_HEAD_NAME_BG = "BG";                      //状态栏背景
	public static string UNIT_HEAD_GUIDICON = "GuidIcon";               //口袋头顶新手指引图标
    public static string UNIT_HEAD_TAG = "Tag";                         //拾取物上方的标识
	
	public static int Agent_Priority_Boss_Move = 30;						//寻路优先级 -- 移动中的BOOS低优先级
	public static int Agent_Priority_Normal_Move = 40;					//寻路优先级  -- 待机状态 采用最最低优先级
	public static int Agent_Priority_Normal_Idle = 50;					//寻路优先级
	public static int Agent_Priority_NotMove = 10;						//寻路优先级 -- 低优先级

	//战斗有关挂点
	public static string V_WEAPON_POINT = "tag01";
	public static string V_UNIT_HEAD_POINT = "point_tou";
	public static string V_UNIT_FOOT_POINT = "point_jiao";
	public static string V_UNIT_BODY_POINT = "point_xiong";
	public static string UNIT_ATTACK_EFFECT_POINT = "w_effect";
	//转换
	public static float PCT_CHANGE_100 = 0.01f;
	public static float PCT_CHANGE_1 = 0.0001f;
	public static float TIME_CHANGE = 0.1f;
	public static float METRE_CHANGE = 0.1f;
	
	//官方发包状态 头上特效
	public static string Enemy_Find_Enemy_Effect_res = "st_010_tanhao_effectpkg";//图标
	//脚底光效
	public static string Lader_Foot_effect = "st_008_duizhang_effectpkg";//队长
	public static string firend_Foot_effect = "st_008_duiyou_effectpkg";//队友
	//副本战斗状态下特效
	public static string Battle_guid_effect = "st_011_daoxiang_effectpkg";//人物指向头上特效

    //==========================场景AsssetBundle=================
    public static string Resource_AssetBundle_Info_Name = "Version/ResourceData.bytes";
    /// <summary>
    /// Both paths follow the folder-plus-suffix pattern of GlobalFunction: ".bytes" is the Txt
    /// suffix, and "ResBundle/" with ".assetBundle" is the shared bundle folder and suffix.
    /// </summary>
    public static string Resource_AssetBundle_Depends_Name = "ResBundle/Depends.assetBundle";

	/// <summary>
	/// Event ids are plain integers grouped by range: 100xx for loading and network, 105xx for
	/// battle results and 110xx for experience, level and gold changes. Each value here is
	/// distinct.
	/// </summary>
	public static int Event_LoadingUITip = 10001;
	public static int Event_LoadingProgressbar = 10002;

	

	public static int Event_HttpError = 10004;
	public static int Event_SocketError = 10005;
	
	public static int Event_ConnetOk = 10100;
	public static int Event_CloseWaitLoading = 10200;

	public static int Event_battle_seccess = 10500;
	public static int Event_battle_fail = 10501;
	
 	public static int Event_Exp_Change = 11001;
	public static int Event_LevelUp = 11002;
	
	public static int Event_Gold_Change = 11003;                   //道具改变
}
