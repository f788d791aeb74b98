/*
 * Grants a daily reward once about 18 hours have passed since the last one, whose time is stored
 * under the "lastBonus" PlayerPrefs key. CheckDailyLogin compares the times and calls
 * GetDailyReward, which rolls crystals and an item and hands them to the reward panel.
 * OnDailyRewardReceived then credits them, and isCheckingDailyReward stays true from the check
 * until that credit or a failed check.
 */
using UnityEngine;
using Declarations;

public class DailyRewardManager : MonoBehaviour {

	public bool isCheckingDailyReward = false;
	public SceneLoader sceneLoader;
	HeroInstance hero;
	float hours = 0;
	public int currentTime;

	public int[] crystalRewards;
	public LootTable rewardLootTable;
	ItemInstance itemReward;
	int crystalRewardAmount;

	private string url = "http://developer.yahooapis.com/TimeService/V1/getTime?appid=YOUR_APP_ID";

	public void CheckDailyLogin () {
		isCheckingDailyReward = true;
		
		hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<HeroInstance>();
		
		Debug.Log("Logging in");
		// Stored as seconds since 1970; GetInt gives 0 when the key is absent, so a first login
		// measures from 1970 and passes the check.
		int previousTime = PlayerPrefs.GetInt("lastBonus");
		
		
		int newTime = GetComponent<ServerTimeChecker>().CurrentTimeInSeconds;
		
		System.DateTime time1 = new System.DateTime(1970, 1, 1).AddSeconds(previousTime);
		System.DateTime time2 = new System.DateTime(1970, 1, 1).AddSeconds(newTime);
		System.TimeSpan tSpan = time2.Subtract(time1);
		// Convert.ToInt32 rounds to the nearest hour instead of truncating, so 17.6 hours becomes
		// 18 and qualifies.
		int totalHours = System.Convert.ToInt32(tSpan.TotalHours);
		
		Debug.Log("Hours: " + totalHours);
		if(totalHours >=18){
			Debug.Log("Daily reward!");
			// The new time is saved before the panel opens, so the next check counts from this
			// login.
			PlayerPrefs.SetInt("lastBonus", newTime);
			GetDailyReward();

		} else {
			isCheckingDailyReward = false;
		}
	}

	public void GetDailyReward(){
		// The integer Random.Range excludes its maximum, so any index can be picked;
		// crystalRewards needs at least one entry.
		crystalRewardAmount = crystalRewards[Random.Range(0, crystalRewards.Length)];
		itemReward = rewardLootTable.Roll();
		GameObject.FindGameObjectWithTag("UIRoot").GetComponent<UIRootManager>().dailyRewardPanel.GetComponent<DailyRewardPanelHandler>().Initialize (crystalRewardAmount, itemReward, this.gameObject, "OnDailyRewardReceived");
	
	}

	public void OnDailyRewardReceived(){
		hero.Crystal += crystalRewardAmount;
		
		// Newly won items go to index 0, the front of the inventory.
		if(itemReward != null) {
			MetaGameData mgd = GameObject.FindGameObjectWithTag("MetaGameData").GetComponent<MetaGameData>();
			mgd.metaInventory.Insert(0, itemReward);
			mgd.SaveMetaInventory();
		}

		isCheckingDailyReward = false;
	}
	
}
