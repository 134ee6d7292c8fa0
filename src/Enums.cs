/*
 * Shared enumerations. Several are saved or used as string keys, so their names and order matter.
 */
using UnityEngine;

public enum GameModeEnum { KillMode, SurviveMode, KillBoss }

public enum GameDifficultyEnum { Easy, Normal, Hard }

public enum DailyRewardEnum { Nope, Day1, Day2, Day3, Day4, Day5 }

/// <summary>
/// ToString of these names gives the Unibiller currency ids, so renaming one points at a different
/// balance.
/// </summary>
public enum CurrencyEnum { GoldCoins, NormalCoins }

public enum WeaponEnum { Primary, Secondary }

/// <summary>
/// Global saves this as an int, so reordering the values changes what saved results mean.
/// </summary>
public enum LastGame { WIN, LOST }

public enum EnemyAI { Walk, Attack, Stop }

// BoostItemController keeps the three one-time boosts at indexes 0..2.
public enum BoostEnum { INFINITE_BULLETS, NO_RELOAD, ARMOR_PIERCING_BULLET, DOUBLE_CASH, DOUBLE_EXPERIENCE, DOUBLE_FATAL, FIRE_RATE_UP, POWER_UP }

public enum ShopEnum { BANK, BOOSTS, ITEMS }

public enum BankItemEnum { GOLD75, GOLD450, GOLD1400, GOLD4000, GOLD7200, SILVER37500, SILVER225000, SILVER700000, SILVER2000000, SILVER3600000 }

public enum ScenesEnum { Menu, Game }

public enum EnemysNormalType { Newborn, Footman, Hellspawn, Vulture, Tactician, General, Bomber, Messenger, HigherDemon }

public enum EnemyColorEnum { Plain, Green, Yellow, Magenta, Red }
