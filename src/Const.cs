/// <summary>
/// Groups the game's shared names and tuning numbers as compile-time constants: string keys in Key,
/// object tag names in Tag, scene names in Scene, a message name in MsgKey, numeric settings in
/// Const, integer item categories in ItemType and sound names in Sound. No class holds state or
/// needs calls in any order. Because const values are copied into each place that uses them at
/// compile time, changing one means rebuilding all code that reads it.
/// </summary>
public class Key{
	public const string TIME = "time";
	public const string VP = "vp";
	public const string TP = "tp";
	public const string HP = "hp";
	// 每个世界的玩家位置
	public const string PLAYER_POS = "playerPos";
	// 创世结晶替换次数
	public const string STCT = "stct";
	// 最大编号
	public const string MAX_NO = "maxNo";
	// 经验值
	public const string XP = "xp";
	// 背包
	public const string BAG = "bag";
	// 宝箱
	public const string CHEST = "chest";
	// 队伍
	public const string QUEUE = "queue";
	// 工具
	public const string TOOL = "tool";
	// 筏子
	public const string RAFT = "raft";
	public const string RAFT_LEVEL = "raft_Level";
	// 种植
	public const string PLANTATION = "plantation";
	public const string STAGE = "stage";
	public const string LAST_HOME_TIME = "lastHomeTime";
	// 保存背包
	public const string STORE_BAG = "storeBag";
	public const string HAS_ATTACK = "hasAttack";
	public const string POWER = "power";
	public const string LAST_GET_POWER_TIME = "lastGetPowerTime";
	public const string IS_FIRST = "isFirst";
	//新手引导
	public const string IS_NOVICE = "isNovice";
	//新手步骤
	public const string NOVICE_STEP = "noviceStep";
	//first time open
	public const string FIRST_OPEN_TIME = "firstOpenTime";
	public const string SPECIAL_01 = "special_01";
	public const string SPECIAL_02 = "special_02";
}

/// <summary>
/// Tag.STCT is "Structure" while Key.STCT is "stct", so the same member name gives different
/// strings in different classes; each value here must match a tag name exactly, letter case
/// included.
/// </summary>
public class Tag{
	public const string RES = "Resource";
	public const string STCT = "Structure";
	public const string STCT_OPEN = "Stct_Open";
	public const string GRID = "Grid";
	public const string ITEM = "Item";
	public const string MONSTER = "Monster";
	public const string PLAYER = "Player";
	public const string TRASHCAN = "Trashcan";
	public const string ORE = "Ore";
	public const string TREE = "Tree";
	public const string SOIL = "Soil";
	public const string BODY = "Body";
	public const string BOAT = "Boat";
	public const string PLANTATION = "Plantation";
	public const string CARROT = "Carrot";
	public const string COAL = "Coal";
	public const string SPECIAL_BOX = "SpecialBox";
	public const string IRON = "Iron";
}

public class Scene{
	public const string LOADING = "Loading";
	public const string START = "Start";
	public const string UI = "UI";
	public const string ISLAND = "Island_0";
}

public class MsgKey{
	public const string SHOW_ADD = "ShowAdd";
}

public class Const{
	// X,Y轴的旋转速度 
	public const float ROT_SPD_V = 0.3f;
	/// <summary>
	/// Horizontal rotation speed is twice the vertical one (0.6 against 0.3).
	/// </summary>
	public const float ROT_SPD_H = 0.6f;
	// Y轴方向的最大角度
	public const float V_ANG_MAX = 315f;
	public const float V_ANG_MIN = 45f;
	// 积蓄力量时间的最大值, 最小值
	public const float ACC_TIME_MIN = 0.25f;
	/// <summary>
	/// The minimum 0.25 is a quarter of the maximum 1, so an accumulate time between these limits
	/// lies in 0.25 to 1.
	/// </summary>
	public const float ACC_TIME_MAX = 1f;
	// 飞行最大距离
	public const float FLY_DST_MAX = 12f;
	public const float SEA_LEVEL = -0.2f;
	// 拉回的速度
	public const float PULL_SPD = 6f;
	// 拉回的极限距离, 一秒之后
	public const float PULL_DST_MAX = 1f;
	// 飞行过程中打到地上(- 离岸), 此速度拉回
	public const float LAND_SPD = 2f;
	// 飞行过程中打到了岛上,此速度拉回
	public const float ISLAND_SPD = 3f;
	// 从岛上往出走时得下沉速度
	public const float DROWN_SPD = 1f;
	// 死前10秒
	public const float DROWN_TIME = 10;
	// 边界
	public const float BORDER = 40f;
	// 采集距离
	public const float PICKUP_DST_MAX = 2f;
	// Y方向, 屏幕的限制位置
	public const float VIEW_POS_MIN = 0.2f;
	/// <summary>
	/// The two limits each sit 0.2 from an edge of a 0-to-1 range, symmetric around 0.5.
	/// </summary>
	public const float VIEW_POS_MAX = 0.8f;

	public const int DAY_TIME = 300;
	
	public const int NIGHT_TIME = 120;
	
	/// <summary>
	/// Worked through, 300 + 120 gives 420, so the day part is 300/420 (about 71%) of a full cycle;
	/// changing either part updates ONE_DAY as well.
	/// </summary>
	public const int ONE_DAY = DAY_TIME + NIGHT_TIME;
	// 一行有多少个
	public const int GRID_LINE_NUM = 64;
	// 一层
	public const int GRID_LAYER_NUM = 16;
	// 每个的尺寸
	public const float GRID_LEN = 1f;
	// 地基高度
	public const float GRID_HT = 2.5f;
	// 地基的层面
	public const int BASE_LAYER = 11;
	// 未开发的层
	public const int LAYER_UNDONE = 8;
	// 水
	public const int LAYER_WATER = 4;
	/// <summary>
	/// As a bit mask, 30 is binary 11110, selecting layers 1 to 4, so it includes layer 4
	/// (LAYER_WATER) and excludes layer 0, LAYER_UNDONE (8) and BASE_LAYER (11).
	/// </summary>
	public const int LAYER_BUILD_MASK = 30;
	// 在建筑周围半径数值
	public const int RADIUS = 50;
}

/// <summary>
/// The codes run from 0 to 6 with no duplicates; EMPTY is 0, the default value of an int, so an
/// unset int field reads as EMPTY.
/// </summary>
public class ItemType{
	// 空
	public const int EMPTY = 0;
	// 归类到基础建材里的
	public const int UNUSE = 1;
	public const int EAT = 2;
	public const int DRINK = 3;
	public const int PUT = 4;
	public const int USE = 5;
	public const int TOOL = 6;
}

public class Sound{
	// 投出钩子
	public const string THROW_HOOK = "ThrowHook";
	// 入水
	public const string HOOK_WATER = "HookWater";
	// 收集
	public const string COLLECT_HOOK = "CollectHook";
	// 攻击 -> 剑, 矛, 弓箭打中怪物
	public const string ATTACK = "Attack";
	// 脚步声
	public const string FOOTSTEP = "Footstep";
	// 合成,建造
	public const string CRAFT = "Craft";
	public const string SHARK_BITE = "SharkBite";
	public const string WOLF_ATTACK = "WolfAttack";
	public const string BEAR_ATTACK = "BearAttack";
	public const string DRINK = "Drink";
	public const string EAT = "Eat";
	public const string OCTOPUS_ATTACK = "OctopusAttack";
	public const string RAFT = "Raft";
	public const string UNDER_ATTACK = "UnderAttack";
	public const string ISLAND_FOOTSTEP = "IslandFootstep";
	public const string SHOOT = "Shoot";
	public const string ACC = "Acc";
}
