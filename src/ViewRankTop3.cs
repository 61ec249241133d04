/*
 * Fills the three top-ranking slots, either with placeholders or with the first three users of the
 * daily ranking table.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewRankTop3 : MonoBehaviour {

	[SerializeField]
	private List<ViewRankTopUser> _topList = new List<ViewRankTopUser>();

	int TOP_USER_COUNT = 3;

	public void RefreshViewWithTopUser(bool isToday, bool isRunning){
		// All slots get placeholders for today's ranking when it is not running and HasThrPrize is
		// false. Otherwise, any slot past the table's length gets a placeholder.
		if(isToday && isRunning == false && DataManager.instance.mRankDaily.HasThrPrize() == false) {
            for(int i = 0 ; i <  TOP_USER_COUNT ; i++){
            	_topList[i].RefreshViewPrize(i);
           	}
        }else {
            var curList = DataManager.instance.mRankDaily.GetRankInforOther.ranking_table;

            for(int i = 0 ; i < TOP_USER_COUNT ; i++ ) {
                if(curList.Count > i) {
                    _topList[i].RefreshViewProfile(curList[i].user_info);
                }else {
                    _topList[i].RefreshViewPrize(i);
                }
            }
        } 
	}


}
