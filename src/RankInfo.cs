/*
 * Wraps one daily ranking response, exposing its ranking data and a RankPrize built from the
 * response's prize fields. ReqIndex gives the day's offset from mRankDaily's current ranking uid.
 */
using CYDARIA.Packet;

public class RankInfo
{
    private GET_DAILY_RANKING_RES _data;

    public RankInfo(GET_DAILY_RANKING_RES newRankData)
    {
        this._data = newRankData;

        // The prize is fixed at construction. UpdateRankInfo replaces the data but keeps this
        // prize.
        this.GetPrize = new RankPrize(
            this._data.prize_daily_ranking_uid,
            this._data.prize_ranking,
            this._data.prize_chip,
            this._data.prize_gem);

    }

    public void UpdateRankInfo(GET_DAILY_RANKING_RES newRankData)
    {
        this._data = newRankData;
    }

    public RankPrize GetPrize { get; set; }

    public DAILY_RANKING_INFO GetRankInforOther
    {
        get
        {
            return this._data.daily_ranking;
        }
    }

    public DAILY_RANKING_USER_INFO GetRankInforMine
    {
        get
        {
            return this._data.my_ranking;
        }
    }

    public int ReqIndex
    {
        get
        {
            // Both uids are cast to int before subtracting. For example, a table uid of 105
            // against a current uid of 100 gives 5.
            int temp = (int)this._data.daily_ranking.daily_ranking_uid;
            int main = (int)DataManager.instance.mRankDaily.GetDailyRankUid;
            return temp - main;
        }
    }

    public bool HasThePrize()
    {
        // Requires both a nonzero chip amount and a nonzero ranking uid. Gems and rank are not
        // checked.
        if (this.GetPrize._prize_chip != 0 && this.GetPrize._prize_daily_ranking_uid != 0)
            return true;
        else
            return false;
    }
}

public class RankPrize
{
    public int _prize_gem;
    public ulong _prize_chip;
    public int _prize_ranking;
    public ulong _prize_daily_ranking_uid;

    public RankPrize(ulong prize_daily_ranking_uid, int prize_ranking, ulong prize_chip, int prize_gem)
    {
        this._prize_daily_ranking_uid = prize_daily_ranking_uid;
        this._prize_ranking = prize_ranking;
        this._prize_chip = prize_chip;
        this._prize_gem = prize_gem;
    }
}
