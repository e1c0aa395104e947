// The available animation names
using UnityEngine;

/// <summary>
/// Animation names; each value must match a state or clip name in the animator, or playback by name
/// finds nothing.
/// </summary>
public class Anim
{
	// 捡起: 采集资源容器
	public const string PICKUP = "pickUp";
	// 咬: [怪物]咬
	public const string BITE = "bite";
	public const string GOBACK = "goback";
	// 游泳
	public const string SWIM = "swim";
	// 攻击[bow]
	public const string ATTACK = "attack";
	/// <summary>
	/// Numbered variants such as attack_02 are separate animations, not timing offsets of the base
	/// one.
	/// </summary>
	public const string ATTACK02 = "attack_02";
	public const string THROW = "throw";
	// 闲置
	public const string IDLE = "idle";
	public const string IDLE02 = "idle_02";
	// 采集
	public const string COLLECT = "collect";
	// 向前力量
	public const string FFORCE = "fforce";
	// 向上力量
	public const string TFORCE = "tforce";
	// 加速度钩上后的状态
	public const string FISH = "fish";
	public const string FISH02 = "fish_02";
	// 使用
	public const string USE = "use";
	// 死
	public const string DIE = "die";
	// 走
	public const string WALK = "walk";
	public const string RUN = "run";
	// 伐木
	public const string LOGGING = "logging";
	public const string UP = "up";
	// 采矿
	public const string MINING = "mining";
	// 获取
	public const string FETCH = "fetch";
	public const string COLLECT_GUN = "collectGun";
	public const string DOWN = "down";
}
