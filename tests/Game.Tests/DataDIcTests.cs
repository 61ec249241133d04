/*
 * Checks the static tables that DataDIc.Init loads: stakes and buy-ins per level, countries,
 * experience per level and alert texts. One test also shows an alert through ViewSystem in a scene
 * built by Host. xUnit makes a new instance for each test, so the constructor runs Init before
 * every one of them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;
using Xunit;

public class DataDIcTests
{
    public DataDIcTests()
    {
        DataDIc.Init();
    }

    [Fact]
    public void EachStakesLevelBuysInFrom20To100BigBlindsAndLevelsRise()
    {
        double lastBigBlind = 0;
        // Levels 0 to 12. For example, StakeMax 100 must give StakeMin 50 and a buy-in from 2000
        // to 10000, and each level's big blind must be above the previous one.
        for (int level = 0; level < 13; level++)
        {
            BuyInMoney money = DataDIc.GetBuyInMoney(level);
            Assert.Equal(money.StakeMax / 2, money.StakeMin);
            Assert.Equal(money.StakeMax * 20, money.BuyinMin);
            Assert.Equal(money.StakeMax * 100, money.BuyinMax);
            Assert.True(money.StakeMax > lastBigBlind);
            lastBigBlind = money.StakeMax;
        }
        // A table_code of 1 reads level 0; there is no level past the 13th.
        Assert.Equal(100, DataDIc.GetBuyInMoney(1 - 1).StakeMax);
        Assert.ThrowsAny<ArgumentOutOfRangeException>(() => DataDIc.GetBuyInMoney(13));
    }

    [Fact]
    public void CountriesAreFoundByCodeInAnyCaseAndByIndex()
    {
        // The lookup ignores case: "kr" finds the entry stored as "KR".
        CountryVO korea = DataDIc.GetCountry("kr");
        Assert.Equal("KR", korea.Code);
        Assert.Equal("Korea, South", korea.Name);

        int index = DataDIc.GetCountryIndexFromCode("US");
        Assert.Equal("United States", DataDIc.GetCountry(index).Name);
        // The index points into the same list that GetCountry() returns, so both calls yield the
        // same object.
        Assert.Same(DataDIc.GetCountry()[index], DataDIc.GetCountry(index));

        // An unknown code gives null and index -1 rather than throwing.
        Assert.Null(DataDIc.GetCountry("XX"));
        Assert.Equal(-1, DataDIc.GetCountryIndexFromCode("XX"));
    }

    [Fact]
    public void EachLevelEndsWhereTheNextBegins()
    {
        Assert.Equal(0UL, DataDIc.GetCurrentExp(1));
        Assert.Equal(1000UL, DataDIc.GetNextExp(1));
        Assert.Equal(3000UL, DataDIc.GetNextExp(2));
        // Levels 1 to 99 chain together: the experience that ends level n starts level n+1, e.g.
        // 1000 ends level 1 and starts level 2.
        for (int level = 1; level < 100; level++)
        {
            Assert.True(DataDIc.GetNextExp(level) > DataDIc.GetCurrentExp(level));
            Assert.Equal(DataDIc.GetCurrentExp(level + 1), DataDIc.GetNextExp(level));
        }
    }

    [Fact]
    public void EveryAlertHasTextsAndTheMaintenanceOnesTakeTheTimeLeft()
    {
        foreach (TypeSysAlert key in Enum.GetValues(typeof(TypeSysAlert)))
        {
            // Every TypeSysAlert name must be a key in the alert table.
            AlertDescription alert = DataDIc.GetUiDescriptin(key.ToString());
            Assert.False(string.IsNullOrEmpty(alert.title));
            Assert.False(string.IsNullOrEmpty(alert.titleOfButtons));
            Assert.False(string.IsNullOrEmpty(alert.contents));
        }
        // Both maintenance texts contain a {0} slot that string.Format fills with the time left.
        Assert.Contains("00:09:00", string.Format(DataDIc.GetUiDescriptin("MAINTENANCE_DOING").contents, "00:09:00"));
        Assert.Contains("00:09:00", string.Format(DataDIc.GetUiDescriptin("MAINTENANCE_LESS_TEN").contents, "00:09:00"));
        // A key missing from the table still gives an alert, but its contents is null.
        Assert.Null(DataDIc.GetUiDescriptin("missioninfo : 7").contents);
    }

    [Fact]
    public void AlertWindowBreaksLinesAtTheMarkerAndFallsBackForAnUnknownKey()
    {
        ViewSystem view = null;
        // The object is built inside Host so that ViewSystem's Unity messages run. The finally
        // block tears the scene down even when an assert fails.
        Host.Build(() => view = new GameObject("pop_sys_alert(Root)").AddComponent<ViewSystem>());
        try
        {
            view.ShowWithMessage("AUTH_FAIL");
            // The stored text's line marker comes out as a real newline.
            Assert.Equal("Your sign-in could not be verified.\nThe game will close.", Shown(view, "_textContents"));
            Assert.Equal("QUIT", Shown(view, "_textBtnTitle"));

            view.ShowWithMessage("missioninfo : 7");
            // A key missing from the table falls back to the MESSAGE title.
            Assert.Equal("MESSAGE", Shown(view, "_textTitle"));
        }
        finally
        {
            Host.TearDown();
        }
    }

    static string Shown(ViewSystem view, string field)
    {
        return view.transform.Find(field).GetComponent<Text>().text;
    }
}
