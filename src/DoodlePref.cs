/*
 * Keeps the player's coins, sale purchase count and a sale deadline in memory, mirrored to
 * PlayerPrefs, behind a lazily created single instance. The first access to Instance creates it
 * and calls init, which loads all cached state. On a first launch, init sets the sale deadline two
 * days ahead and stores it; otherwise it parses the stored value back. The coin and count methods
 * run init if needed and write each change through to PlayerPrefs. The music, sound and score
 * properties read and write PlayerPrefs directly and keep no cached copy.
 */
using System;
using UnityEngine;

public class DoodlePref
{
	public static DoodlePref Instance
	{
		get
		{
			if (DoodlePref._instance == null)
			{
				DoodlePref._instance = new DoodlePref();
				DoodlePref._instance.init();
				Debug.Log("DPreferences initiliazed!");
			}
			return DoodlePref._instance;
		}
	}

	/// <summary>
	/// Ticks are subtracted before dividing, so the result is whole seconds left, truncated, and
	/// negative once the deadline has passed; one day left gives 86400.
	/// </summary>
	public long GetTimeOnSaleLeft()
	{
        return (timeOnSale - System.DateTime.Now.Ticks)/ TimeSpan.TicksPerSecond;
    }

	public void init()
	{
		if (this.initiliazed)
		{
			return;
		}
		this.initiliazed = true;
		this.isFirstOpen = (PlayerPrefs.GetInt("firstOpen", 1) == 1);
		if (this.isFirstOpen)
		{
			this.timeOnSale = System.DateTime.Now.Ticks + 2L * DoodlePref.DAY;
			PlayerPrefs.SetString("timeOnSale", this.timeOnSale.ToString());
			PlayerPrefs.SetInt("firstOpen", 0);
		}
		else
		{
			try
			{
				// A missing or corrupt stored string makes Parse throw, and the catch starts a
				// fresh two-day window.
				this.timeOnSale = long.Parse(PlayerPrefs.GetString("timeOnSale"));
			}
			catch (Exception ex)
			{
				Debug.Log(ex.StackTrace);
				this.timeOnSale = System.DateTime.Now.Ticks + 2L * DoodlePref.DAY;
				PlayerPrefs.SetString("timeOnSale", this.timeOnSale.ToString());
			}
		}
		this.OnSaleBuyCount = PlayerPrefs.GetInt("OnSaleBuyCount", 0);
		this.userCoins = PlayerPrefs.GetInt("UserCoins", 0);
	}

	public int GetOnSaleBuyCount()
	{
		if (!this.initiliazed)
		{
			this.init();
		}
		return this.OnSaleBuyCount;
	}

	public void SetOnSaleBuyCount(int count)
	{
		if (!this.initiliazed)
		{
			this.init();
		}
		this.OnSaleBuyCount = count;
		PlayerPrefs.SetInt("OnSaleBuyCount", this.OnSaleBuyCount);
	}

	public void AddCoins(int coins)
	{
		if (!this.initiliazed)
		{
			this.init();
		}
		this.userCoins += coins;
		PlayerPrefs.SetInt("UserCoins", this.userCoins);
	}


	public int GetUserCoins()
	{
		if (!this.initiliazed)
		{
			this.init();
		}
		return this.userCoins;
	}

	public void SaveCoins()
	{
		if (!this.initiliazed)
		{
			this.init();
		}
		PlayerPrefs.SetInt("UserCoins", this.userCoins);
	}

	public bool IsMusicOn
	{
		get
		{
			return DoodlePref.GetBoolValue("IsMusicOn", true);
		}
		set
		{
			DoodlePref.SetBoolValue("IsMusicOn", value);
		}
	}

	public bool IsSoundOn
	{
		get
		{
			return DoodlePref.GetBoolValue("IsSoundOn", true);
		}
		set
		{
			DoodlePref.SetBoolValue("IsSoundOn", value);
		}
	}

	public int Score
    {
        get
        {
			return PlayerPrefs.GetInt("Score", 0);
        }
        set
        {
			PlayerPrefs.SetInt("Score", value);
        }
    }

	/// <summary>
	/// Booleans are stored as 1 or 0, and any stored int other than 1 reads as false.
	/// </summary>
	public static bool GetBoolValue(string key, bool defaultValue = true)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBoolValue(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public const long DAY = TimeSpan.TicksPerDay;

	private static DoodlePref _instance;

	private int userCoins;

	private bool initiliazed;

	public bool isFirstOpen;

	private long timeOnSale;

	private int OnSaleBuyCount;
}
