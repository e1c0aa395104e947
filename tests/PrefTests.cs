/*
 * Checks that DoodlePref keeps its values in PlayerPrefs: coin totals, the first-launch sale
 * deadline and its countdown in seconds, reuse or reset of a stored deadline, and the sound, music
 * and score values. Each test clears PlayerPrefs first, so no earlier test can affect it. Both the
 * shared Instance and new DoodlePref objects read the same stored keys.
 */
using System;
using UnityEngine;
using Xunit;

public class PrefTests
{
    /// <summary>
    /// In seconds: 2 × 24 × 3600 = 172800. That is the unit GetTimeOnSaleLeft returns, since one
    /// stored hour reads back as about 3600.
    /// </summary>
    const long TwoDays = 2 * 24 * 3600;

    [Fact]
    public void CoinsAreAddedAndKeptToTheNextRun()
    {
        PlayerPrefs.DeleteAll();
        int before = DoodlePref.Instance.GetUserCoins();
        DoodlePref.Instance.AddCoins(25);
        DoodlePref.Instance.SaveCoins();

        Assert.Equal(before + 25, DoodlePref.Instance.GetUserCoins());
        // A new DoodlePref reads the same total, so the coins reached PlayerPrefs and are not only
        // held in the instance.
        Assert.Equal(before + 25, new DoodlePref().GetUserCoins());
    }

    [Fact]
    public void FirstLaunchStartsATwoDaySaleAndKeepsTheBuyCount()
    {
        PlayerPrefs.DeleteAll();
        DoodlePref first = new DoodlePref();
        first.init();
        Assert.True(first.isFirstOpen);
        // The five-second margin allows for time passing between init and the read.
        Assert.InRange(first.GetTimeOnSaleLeft(), TwoDays - 5, TwoDays);
        first.SetOnSaleBuyCount(3);

        // later never calls init, yet it reads the buy count that was stored through first.
        DoodlePref later = new DoodlePref();
        Assert.Equal(3, later.GetOnSaleBuyCount());
        Assert.False(later.isFirstOpen);
    }

    [Fact]
    public void ALaterLaunchReusesTheStoredDeadline()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("firstOpen", 0);
        // The deadline is stored as a string of DateTime ticks, here one hour ahead, so about 3600
        // seconds should remain.
        PlayerPrefs.SetString("timeOnSale", (DateTime.Now.Ticks + TimeSpan.TicksPerHour).ToString());
        DoodlePref later = new DoodlePref();
        later.init();
        Assert.InRange(later.GetTimeOnSaleLeft(), 3595, 3600);
    }

    [Fact]
    public void ACorruptStoredDeadlineStartsAFreshTwoDays()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("firstOpen", 0);
        PlayerPrefs.SetString("timeOnSale", "not a number");
        DoodlePref later = new DoodlePref();
        later.init();
        Assert.InRange(later.GetTimeOnSaleLeft(), TwoDays - 5, TwoDays);
        // After the fallback, the key holds a parseable tick count again.
        Assert.True(long.TryParse(PlayerPrefs.GetString("timeOnSale"), out _));
    }

    [Fact]
    public void SwitchesAreOnByDefaultAndKeepWhatIsSet()
    {
        PlayerPrefs.DeleteAll();
        DoodlePref pref = DoodlePref.Instance;
        Assert.True(pref.IsMusicOn && pref.IsSoundOn);

        pref.IsSoundOn = false;
        pref.Score = 120;
        // These static helpers take any key. The false passed below is only a default and does not
        // apply, because the key is set.
        DoodlePref.SetBoolValue("Vibrate", true);
        Assert.False(pref.IsSoundOn);
        Assert.True(pref.IsMusicOn);
        Assert.Equal(120, pref.Score);
        Assert.True(DoodlePref.GetBoolValue("Vibrate", false));
    }

    [Fact]
    public void AnyStoredValueOtherThanOneReadsAsFalse()
    {
        PlayerPrefs.DeleteAll();
        // A stored 2 reads as off, so only exactly 1 counts as on.
        PlayerPrefs.SetInt("IsMusicOn", 2);
        Assert.False(DoodlePref.Instance.IsMusicOn);
    }
}
