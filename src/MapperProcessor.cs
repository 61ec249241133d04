/*
 * Turns server response packets into the client's model objects and stores them in shared data
 * holders. ConvertDataFromServer picks a converter by protocol type. Each converter casts the
 * untyped response to the packet class it expects, copies fields into new or existing models
 * through the helper mappers, and writes the result to DataManager or to the DataMap singleton.
 * The caller must pass a response whose runtime type matches resType, or the cast throws
 * InvalidCastException.
 */
using UnityEngine;
using CYDARIA.Packet;
using TaldaLor.Protocol;

public class MapperProcessor
{
    public event System.Action eOnReceive;

    private string[] test = new string[6] {
        "https://www.google.co.kr/images/branding/googlelogo/2x/googlelogo_color_272x92dp.png",
        "https://s.pstatic.net/static/www/mobile/edit/2018/0425/mobile_111837723950.png",
        "https://ssl.pstatic.net/tveta/libs/1192/1192285/e4837b6d0243dfa78c8d_20180531173159541.png",
        "https://s.pstatic.net/static/www/mobile/edit/2018/0425/mobile_112005553627.png",
        "http://www.xexymix.com/design/xexymix/image/btn_bookmark.png",
        "https://docs.unity3d.com/uploads/Main/StructTimeline.png"
    };

    private int count = 0;

    /// <summary>
    /// Unmatched protocol types are only logged, and no stored data changes for them.
    /// </summary>
    public void ConvertDataFromServer(object resData, TypeProtocol resType)
    {
        count = 0;
        switch (resType)
        {
            case TypeProtocol.USER_INFO :
                ConvertDataMyInforAtFirst(resData);
                break;
            case TypeProtocol.GAME_STATUS:
                ConvertDataMyInfor(resData);
                break;
            case TypeProtocol.GAME_STATUS_OTHER:
                ConvertDataOtherInfor(resData);
                break;
            case TypeProtocol.TOURNAMENT_LIST:
                ConvertDataTournamentsList(resData);
                break;
            case TypeProtocol.TOURNAMENT_DETAIL:
                ConvertDataTournamentDetail(resData);
                break;
            default:
                Debug.Log(" default in Mapper processor!!!! ");
                break;
        }
    }

    /// <summary>
    /// A USER_INFO response is the user record itself rather than a wrapper, so it goes straight to
    /// SetMyInfor.
    /// </summary>
    private void ConvertDataMyInforAtFirst(object resData)
    {
        CYDARIA.Packet.USER_INFO user_info = (CYDARIA.Packet.USER_INFO)resData;

        SetMyInfor(user_info);
    }

    /// <summary>
    /// For the player's own info, this refreshes the player record and replaces mGameStats with a
    /// converted copy. The tournament stats object from the packet is stored as received, without
    /// conversion.
    /// </summary>
    private void ConvertDataMyInfor(object resData)
    {
        GET_MYINFO_RES resTemp = (GET_MYINFO_RES)resData;

        SetMyInfor(resTemp.my_user_info);
        DataManager.instance.mGameStats = GetUserStats(resTemp.my_game_stats);
        DataManager.instance.mTournamentStatusInforMine = resTemp.my_tournament_stats;
    }
    /// <summary>
    /// Builds a separate user model for mOtherInfo but writes the same mGameStats field as
    /// ConvertDataMyInfor, so that field holds whichever of the two responses arrived last.
    /// </summary>
    private void ConvertDataOtherInfor(object resData)
    {
        GET_OTHERINFO_RES resTemp = (GET_OTHERINFO_RES)resData;

        DataManager.instance.mOtherInfo = GetUserInfor(resTemp.other_user_info);
        DataManager.instance.mGameStats = GetUserStats(resTemp.other_game_stats);
        DataManager.instance.mTournamentStatusInforOther = resTemp.other_tournament_stats;

        DataManager.instance.mFriendState = resTemp.friend_state;  

    }

    /// <summary>
    /// Copies only identity, currency, level, experience and country. The bonus fields stay at the
    /// constructor's zeros and using_items stays null. The name goes through the UserName setter,
    /// whose change event has no subscribers on this fresh object.
    /// </summary>
    private TaldaLor.Protocol.USER_INFO GetUserInfor(CYDARIA.Packet.USER_INFO resTemp)
    {
        TaldaLor.Protocol.USER_INFO inforTemp = new TaldaLor.Protocol.USER_INFO();
        inforTemp.uid = resTemp.uid;
        inforTemp.UserName = resTemp.name;
        inforTemp.face_url = resTemp.face_url;
        inforTemp.chip = resTemp.chip;
        inforTemp.gem = resTemp.gem;
        inforTemp.level = resTemp.level;
        inforTemp.exp = resTemp.exp;
        inforTemp.country_code = resTemp.country_code;

        return inforTemp;

    }

    /// <summary>
    /// Copies the packet stats field for field into a new model, so the stored stats are a separate
    /// object from the packet.
    /// </summary>
    private TaldaLor.Protocol.GAME_STATUS GetUserStats( GAME_STATS stat)
    {
        TaldaLor.Protocol.GAME_STATUS gameStatusTemp = new TaldaLor.Protocol.GAME_STATUS();
        gameStatusTemp.num_folded_preflop = stat.num_folded_preflop;
        gameStatusTemp.num_folded_flop = stat.num_folded_flop;
        gameStatusTemp.num_folded_turn = stat.num_folded_turn;
        gameStatusTemp.num_folded_river = stat.num_folded_river;
        gameStatusTemp.num_raise = stat.num_raise;
        gameStatusTemp.total_played = stat.total_played;
        gameStatusTemp.total_winning = stat.total_winning;
        gameStatusTemp.biggest_winning = stat.biggest_winning;
        gameStatusTemp.best_hand = stat.best_hand;
        gameStatusTemp.num_played_stakes = stat.num_played_stakes;
        gameStatusTemp.num_tournament_win = stat.num_tournament_win;
        return gameStatusTemp;
    }


    /// <summary>
    /// Updates mMyInfo field by field rather than replacing it. Bonus and item fields are copied
    /// here but not in GetUserInfor, so only the player's own record carries them.
    /// </summary>
    private void SetMyInfor(CYDARIA.Packet.USER_INFO resTemp)
    {
        DataManager.instance.mMyInfo.UserName = resTemp.name;
        DataManager.instance.mMyInfo.Chip = resTemp.chip;
        DataManager.instance.mMyInfo.Gem = resTemp.gem;
        DataManager.instance.mMyInfo.Level = resTemp.level;
        DataManager.instance.mMyInfo.Exp = resTemp.exp;
        DataManager.instance.mMyInfo.uid = resTemp.uid;
        DataManager.instance.mMyInfo.face_url = resTemp.face_url;
        DataManager.instance.mMyInfo.country_code = resTemp.country_code;
        DataManager.instance.mMyInfo.have_mega_bonus = resTemp.have_mega_bonus;
        DataManager.instance.mMyInfo.last_time_bonus = resTemp.last_time_bonus;
        DataManager.instance.mMyInfo.last_daily_bonus = resTemp.last_daily_bonus;
        DataManager.instance.mMyInfo.daily_bonus_day = resTemp.daily_bonus_day;
        DataManager.instance.mMyInfo.time_bonus_index = resTemp.time_bonus_index;

        DataManager.instance.mMyInfo.Using_Items = resTemp.using_items;

        DataManager.instance.mItems.UpdateItemStatus(resTemp.using_items);  // 가지고 있는 아이템 업데이트
    }



    /// <summary>
    /// Replaces the stored tournament list with one entry per packet tournament, in packet order.
    /// DataMap.InitWithVariables must have run first, because Tournaments starts null.
    /// </summary>
    private void ConvertDataTournamentsList(object resData)
    {

        GET_TOURNAMENT_LIST_RES resTemp = (GET_TOURNAMENT_LIST_RES)resData;

        if (Singleton<DataMap>.Instance.Tournaments.tournamentsList.Count >= 1)
            Singleton<DataMap>.Instance.Tournaments.tournamentsList.Clear();

        foreach (CYDARIA.Packet.TOURNAMENT_INFO info in resTemp.tournaments)
        {
            Singleton<DataMap>.Instance.Tournaments.tournamentsList.Add(GetTournamentInfor(info));           
        }
    }


    /// <summary>
    /// Replaces both halves of the stored detail with new objects; the stats are copied inline here
    /// rather than by a helper. Like the list converter, this needs InitWithVariables to have
    /// created TournamentDetail.
    /// </summary>
    private void ConvertDataTournamentDetail(object resData)
    {
        GET_TOURNAMENT_INFO_RES resTemp = (GET_TOURNAMENT_INFO_RES)resData;

        TaldaLor.Protocol.TOURNAMENT_INFO tournamentInfor = GetTournamentInfor(resTemp.tm_info);

        TaldaLor.Protocol.TOURNAMENT_STATS tournamentStats = new TaldaLor.Protocol.TOURNAMENT_STATS();
        tournamentStats.tm_code = resTemp.tm_stats.tm_code;
        tournamentStats.uid = resTemp.tm_stats.uid;
        tournamentStats.num_joined = resTemp.tm_stats.num_joined;
        tournamentStats.num_win = resTemp.tm_stats.num_win;
        tournamentStats.num_win_for_ring = resTemp.tm_stats.num_win_for_ring;
        tournamentStats.num_ring = resTemp.tm_stats.num_ring;
        tournamentStats.next_round = resTemp.tm_stats.next_round;
        tournamentStats.progress_round = resTemp.tm_stats.progress_round;

        Singleton<DataMap>.Instance.TournamentDetail.tournamentInfor = tournamentInfor;
        Singleton<DataMap>.Instance.TournamentDetail.tournamentStats = tournamentStats;
    }

    private TaldaLor.Protocol.TOURNAMENT_INFO GetTournamentInfor(CYDARIA.Packet.TOURNAMENT_INFO infor)
    {
        TaldaLor.Protocol.TOURNAMENT_INFO inforTemp = new TaldaLor.Protocol.TOURNAMENT_INFO();
        inforTemp.bg_image = infor.bg_image;
        inforTemp.chip_image = infor.chip_image;
        inforTemp.tm_chip_image = infor.tm_chip_image;
        inforTemp.category_code = infor.category_code;
        inforTemp.max_players = infor.max_players;
        inforTemp.min_level = infor.min_level;
        inforTemp.prize_image = infor.prize_image;
        inforTemp.round = infor.round;
        inforTemp.sub_title = infor.sub_title;
        inforTemp.time_for_raised = infor.time_for_raised;
        inforTemp.title = infor.title;
        inforTemp.tm_code = infor.tm_code;

        // The model's rounds array has 3 fixed slots. A packet with more than 3 rounds throws
        // IndexOutOfRangeException at the assignment below. With fewer rounds, for example 2, slot
        // 2 stays null.
        for (int i = 0; i < infor.rounds.Length; ++i)
        {
            TaldaLor.Protocol.TOURNAMENT_ROUND_INFO round = new TaldaLor.Protocol.TOURNAMENT_ROUND_INFO();
            round.tm_code = infor.rounds[i].tm_code;
            round.round = infor.rounds[i].round;
            round.buy_in_chip = infor.rounds[i].buy_in_chip;
            round.buy_in_gem = infor.rounds[i].buy_in_gem;
            round.buy_in_payment = infor.rounds[i].buy_in_payment;
            round.min_blind = infor.rounds[i].min_blind;
            round.max_blind = infor.rounds[i].max_blind;
            round.starting_stack = infor.rounds[i].starting_stack;
            // The prize arrays replace the model's default 3-element arrays rather than being
            // written into them.
            round.prize_chip = infor.rounds[i].prize_chip;
            round.prize_gem = infor.rounds[i].prize_gem;

            inforTemp.rounds[i] = round;
        }

        return inforTemp;
    }





}
