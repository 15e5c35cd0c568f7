/*
 * Holds one player's life-simulation state in memory and drives it. A lazily created instance
 * reads or creates the JSON save for the current file slot. Game code then changes money, stats
 * and career choices through the Update and Change methods. AddADay moves the calendar forward
 * and, when a month rolls over, runs the monthly economy and stat decay through NextMonth. Most
 * changes send a numbered event to the "GameSystem" scene object, and player-facing text goes
 * through PushEvent. SaveGameData writes the whole state and refreshes the slot's index entry,
 * including a hash that ReadSavedData compares to detect an edited file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerData
{
	/// <summary>
	/// Lazily created by GetInstance; every caller shares this one object, so its state outlives
	/// scene loads.
	/// </summary>
	static PlayerData	    _instance;
	public string           _name;
	public int              _loginType;
	public float            _healthPoint;
	public float            _happinessPoint;
	public float            _relatePoint;
	public long             _curMoney;
	public int              _curMonth;
	public int              _curAge;
	/// <summary>
	/// In-game calendar date, advanced one day at a time by AddADay and stored in the save as an
	/// int through Tools.timeStructToInt.
	/// </summary>
	public Date             _curTime;
	public int              _curHomeID;
	public int              _curWorkID;
	public int              _curDietID;
	public int              _curRelateID;
	public int              _curVehicleID;
	public int              _curLessonID;
	/// <summary>
	/// Work and home IDs seen at the last monthly tick. CalcMoneyMonthly compares them with the
	/// current IDs to decide whether the worked and lived month counters grow or restart.
	/// </summary>
	public int              _lastMonthLiveID;
	public int              _lastMonthWorkID;
	public int              _workedMonth;
	public int              _livedMonth;
	public int              _lessonedMonth;
	/// <summary>
	/// Set by the first month whose income cannot cover fixed costs. If the next month also falls
	/// short, CalcMoneyMonthly calls BreakOut; any month that covers its costs clears the flag.
	/// </summary>
	public bool             _isGoingToBreakOut;
	public bool             _isActiveDoneToday;
	public List<int>        _purchasedVehicle  = new List<int> ();
	public int              _doubleCardRemainTime;
	public int              _learnBoostRemainTime;
	public bool				_isLearnStockSkill;
	public List<int>        _lessonLearned;
	public List<History>    _history;
	/// <summary>
	/// Days advanced since the save was loaded or created. It is reset to 0 on every ReadSavedData,
	/// so it counts this session only, and AddADay uses it to gate the comment prompt.
	/// </summary>
	public int              _currentDay;
	/// <summary>
	/// Counts how many times each kind of tip has been shown without being acted on. Any count of 2
	/// or more sets _isNoticeIgnore.
	/// </summary>
	Dictionary<TipsContentType, int> _tipsDict;
	/// <summary>
	/// Activity cooldowns keyed by type * 100 + id, holding the days left until the activity can be
	/// done again.
	/// </summary>
	Dictionary<int, int>             _activeCDRecord;
	/// <summary>
	/// Recent event texts for replay by ShowSavedEvent, capped at 20 by AddEventList.
	/// </summary>
	List<string>            _eventList;
	List<string>            _monthlyEventList;
	/// <summary>
	/// Monthly summaries produced while the monthly panel object was not found, kept until
	/// ShowSavedEvent hands them to the panel.
	/// </summary>
	List<MonthlyParam>      _monthlyParam;
	List<StockFile>         _stockFile;
	public int              _signInCount;
	int                     _lastSignInTime;
	public bool             _isPersidentArchive;
	public long				_inCome;
	public long				_outCome;
	public bool            	_isLessonStopped;
	public bool				_isTutorialing;
	bool					_isRelateBreak;
	bool					_isNoticeIgnore;
	public bool				_isGamePause;
	/// <summary>
	/// FIFO queue of notices. Index 0 is the one on screen; FinishedNotice removes it and shows the
	/// next.
	/// </summary>
	public List<NoticeParamer>	_pushList;
	public GameOverType		_curGameOverType;
	/// <summary>
	/// 0 after a HappyEnd or while playing, 1 after any other game over; written to the file index
	/// as isFinish.
	/// </summary>
	public int				_isFinished;
	/// <summary>
	/// Years after age 18 at which the final work was first reached. -1 means never, and
	/// UpdateWorkID only writes it while it is still -1.
	/// </summary>
	public int				_persidentArcheveTime	= -1;
	public int				_ParkEventID;
	/// <summary>
	/// Purchase waiting for the platform store callback. GetShopItemSuccess applies it and clears
	/// it; GetItemFailed only clears it.
	/// </summary>
	ShopGoodsCell			_curBuyStuffInfo;
	bool					_shallClosePanelAfterPurchase;
	public bool				_isShopPanelOpenning;
	public int				_tutorialArcheved;
	public bool				_isParking;
	public bool				_isShowingItem;
	public bool				_isShowingSignIn;
	public bool				_isStockTutorial;
	public int				_stockTutorialArcheved;
    #region BufferSituation
    /// <summary>
    /// Buff purchases left today: coin ones start at 10 and video ones at 3. SaveGameData restores
    /// both limits on the first save of a new day.
    /// </summary>
    public int mBuffCoinWatchTime { get; private set; }
    public int mBuffVideoWatchTime { get; private set; }
    /// <summary>
    /// Buff stages from 0 to 40. Each stage cuts the matching monthly stat loss by 0.5 percent.
    /// </summary>
    public int mHealthBuffStage { get; private set; }
    public int mHappnessBuffStage { get; private set; }
    public int mRelateBuffStage { get; private set; }
    #endregion
    #region Lottery Chance
    /// <summary>
    /// Lottery attempts left today, reset to 10 and 3 by the daily check in SaveGameData.
    /// </summary>
    public int mLotteryCoinTime{ get; private set; }
    public int mLotteryVideoTime{ get; private set; }
    #endregion
	#region BlackJack Tutorial
	public bool isBlackJackTutorial {get; private set;}
	/// <summary>
	/// Marks the blackjack tutorial as done and saves at once, so the flag persists even if the
	/// session ends right after.
	/// </summary>
	public void SetBlackJackTutorialFinish(){
		isBlackJackTutorial = true;
		SaveGameData ();
	}
	#endregion
	public bool  isKeepGameSystem{ get; set; } = false;
	#region Stock Plus
	/// <summary>
	/// Running bonus from AddStockPlus; the daily reset in SaveGameData sets it back to 0.
	/// </summary>
	public int mCurrentStockPlus { get; private set; } = 0;

	public int mStockRemainTime { get; private set; }

	/// <summary>
	/// Does nothing once the day's uses (5 after a reset) are spent. Otherwise it uses one and adds
	/// a random 10 to 15: Random.Range with int arguments excludes the upper bound 16.
	/// </summary>
	public void AddStockPlus()
	{
		if(mStockRemainTime <= 0){
			return;
		}

		mStockRemainTime -= 1;

		mCurrentStockPlus += UnityEngine.Random.Range (10, 16);
		SaveGameData ();
	}
	#endregion
	#region Learn Boost
	public int mRemainBoostTime{ get; private set;}
	/// <summary>
	/// A lesson qualifies for boosting only when its costTime is 24 months or more.
	/// </summary>
	public bool IsLessonBoostable(int lessonID)
	{
		var info = GameSaveTool.GetInstance().GetLessonInfo (lessonID);
		return info.costTime >= 24;
	}

	/// <summary>
	/// Uses one boost charge to add two months of lesson progress. Charges go back to 3 whenever
	/// StartLesson or UpdateLessonID runs, so each lesson gets its own three.
	/// </summary>
	public void BoostLesson()
	{
		if(mRemainBoostTime <= 0){
			return;
		}

		mRemainBoostTime--;
		_lessonedMonth += 2;
		SaveGameData ();
	}
	public bool IsLessonLearned(int lessonID)
	{
		return _lessonLearned.Contains (lessonID);
	}
	#endregion
	/// <summary>
	/// Private so that GetInstance is the only way to get an instance. It creates the collections
	/// that ReadSavedData's new-game branch clears.
	/// </summary>
	PlayerData()
	{
		_lessonLearned 		= new List<int> ();
		_pushList 			= new List<NoticeParamer> ();
		_tipsDict 			= new Dictionary<TipsContentType, int> ();
		_activeCDRecord 	= new Dictionary<int, int> ();
		_eventList 			= new List<string> ();
		_monthlyEventList 	= new List<string>();
		_monthlyParam 		= new List<MonthlyParam>();
		_history 			= new List<History>();
		_stockFile 			= new List<StockFile> ();
	}

	public static PlayerData GetInstance()
	{
		if (_instance == null) {
			_instance = new PlayerData ();
		}

		return _instance;
	}

	/// <summary>
	/// One JSON file per save slot under Application.persistentDataPath, chosen by GameSaveTool's
	/// _curFileID, so changing that ID before reading or saving switches slots.
	/// </summary>
	string GetSaveFilePath()
	{
		string filePath = Application.persistentDataPath + "/JSON_SAVE_FILE" + GameSaveTool.GetInstance()._curFileID + ".json";
		return filePath;
	}
	#region Read & Save Data

	// Return false for Modified
	public bool ReadSavedData()
	{
		// Stock and selection cooldown state from any earlier slot are reset first, so neither
		// branch below mixes data from two saves.
		StockSaves.GetInstance().ResetLatestStock();
		SelectCDManager.GetInstance ().ResetCoolDown ();
		_isPersidentArchive = false;
		string filePath = GetSaveFilePath ();
		if (File.Exists (filePath)) {
			string data = Tools.ReadFile(filePath, true);
			SaveCell saveCell = JsonUtility.FromJson<SaveCell>(data);

			_name 			= saveCell.name;
			_healthPoint	= saveCell.healthPoint;
			_happinessPoint = saveCell.happinessPoint;
			_relatePoint	= saveCell.relatePoint;
			_curMoney		= saveCell.money;

			_curHomeID		= saveCell.homeID;
			_curWorkID		= saveCell.workID;
			_curDietID		= saveCell.dietID;
			_curRelateID	= saveCell.relateID;
			_curVehicleID	= saveCell.vehicleID;
			_curLessonID	= saveCell.lessonID;

			_workedMonth	= saveCell.workedMonth;
			_livedMonth		= saveCell.livedMonth;
			_lessonedMonth	= saveCell.lessonedMonth;

			_lastMonthLiveID = saveCell.lastMonthLiveID;
			_lastMonthWorkID = saveCell.lastMonthWorkID;

			_curTime		= Tools.timeIntToStruct(saveCell.time);

			_curMonth		= saveCell.month;
			_curAge			= saveCell.age;

			_doubleCardRemainTime = saveCell.DoubleCardRemainTime;
			_learnBoostRemainTime = saveCell.learnBoostRemainTime;
			// Booleans are stored as 0/1 ints in SaveCell and converted back here and in
			// SaveGameData.
			_isLearnStockSkill = saveCell.isLearnStockSkill == 1;
			_purchasedVehicle = saveCell.PurchaseVehicles;
			_lessonLearned = saveCell.lessonLearned;

			_history = saveCell.history;

			_signInCount 	= saveCell.signInCount;

			_lastSignInTime = saveCell.lastSignInTime;

			_stockFile = saveCell.stockFile;
			#region 2018-06-24 update
			mBuffCoinWatchTime = saveCell.buffCoinWatchTime;
			mBuffVideoWatchTime = saveCell.buffVideoWatchTime;
			mHealthBuffStage = saveCell.healthBuffStage;
			mHappnessBuffStage = saveCell.happnessBuffStage;
			mRelateBuffStage = saveCell.relateBuffStage;
			mLotteryCoinTime = saveCell.lotteryCoinTime;
			mLotteryVideoTime = saveCell.lotteryVideoTime;
			// A save holding bStartStockPlus 0 has no stock-plus values yet, so it gets the same 0
			// bonus and 5 uses as a new game. SaveGameData always writes 1, so this happens at
			// most once per file.
			if(saveCell.bStartStockPlus == 0){
				mCurrentStockPlus = 0;
				mStockRemainTime = 5;
			}else{
				mCurrentStockPlus = saveCell.currentStockPlus;
				mStockRemainTime = saveCell.stockRemainTime;
			}
			mRemainBoostTime = saveCell.remainBoostTime;
			SelectCDManager.GetInstance().StartWithSaveFile(saveCell.selectCoolDown);
			#endregion

			// Holding the work whose ID equals the number of work entries marks the save with
			// _isPersidentArchive. UpdateWorkID sets the same flag when that work is taken.
			if (_curWorkID == GameSaveTool.GetInstance()._workDict.Count) {
				_isPersidentArchive = true;
			}

			// An empty stock list is replaced with StockSaves' defaults before being handed to
			// StockSaves below.
			if (_stockFile.Count == 0) {
				_stockFile = StockSaves.GetInstance ().GetDefaultStockSaves ();
			}

			_tutorialArcheved = saveCell.tutorialArcheved;
			_stockTutorialArcheved = saveCell.stockTutorialArcheved;

			// A loaded game always restarts as unfinished; GameOver is what sets 1 again.
			_isFinished = 0;
			_persidentArcheveTime = saveCell.persidentArcheveTime;

			_currentDay = 0;

			// A relation break leaves _relatePoint at -10, so a negative value on load restores
			// the break state that raises monthly stat losses through GetVarY.
			_isRelateBreak = _relatePoint < 0;

			isBlackJackTutorial = saveCell.blackJackTutorial == 1;
			
			// The hash the file index recorded at the last SaveGameData is compared with a fresh
			// hash of the text just read. Any change to the file since that save makes them
			// differ, and the method then reports false after all state has still been loaded.
			string rMD = SaveFileIndex.GetInstance ().GetSavedMD (GameSaveTool.GetInstance ()._curFileID);
			string cMD = GetFileMD (data);

			StockSaves.GetInstance ().SetStockSaves (_stockFile);

			if (rMD != cMD) {
				return false;
			} else {
				return true;
			}
		} else {
			// No file for this slot: start a new life at age 18 with full health and happiness,
			// 10000 money and the first home, diet and work, then write it at once so the slot
			// exists.
			_healthPoint	= 100;
			_happinessPoint = 100;
			_relatePoint	= 0;
			_curMoney		= 10000;

			_curHomeID		= 1;
			_curWorkID		= 1;
			_curDietID		= 1;
			_curRelateID	= 0;
			_curVehicleID	= 0;
			_curLessonID	= 0;
			_lessonLearned.Clear ();
			_history.Clear ();
			_stockFile.Clear ();

			_workedMonth	= 0;
			_livedMonth		= 0;
			_lessonedMonth	= 0;

			_lastMonthWorkID = _curWorkID;
			_lastMonthLiveID = _curHomeID;

			_curTime		= Tools.timeStampToTime();

			_curMonth 		= 0;
			_curAge			= 18;

			_doubleCardRemainTime = 0;
			_learnBoostRemainTime = 0;
			_isLearnStockSkill	= false;
			_purchasedVehicle.Clear();
			_tutorialArcheved = 0;
			_stockTutorialArcheved = 0;

			_isFinished = 0;
			_persidentArcheveTime = -1;

			_currentDay = 0;
			_signInCount	= 0;
			_lastSignInTime = 0;

			_isRelateBreak 		= false;
			mBuffCoinWatchTime 	= 10;
			mBuffVideoWatchTime = 3;
			mHealthBuffStage 	= 0;
			mHappnessBuffStage 	= 0;
			mRelateBuffStage 	= 0;
			mLotteryCoinTime 	= 10;
			mLotteryVideoTime 	= 3;
			mCurrentStockPlus 	= 0;
			mStockRemainTime 	= 5;
			mRemainBoostTime	= 3;
			isBlackJackTutorial = false;

			// SaveGameData replaces _stockFile with StockSaves' current list (reset at the top of
			// this method), and that list is then handed back to StockSaves.
			SaveGameData ();
			StockSaves.GetInstance ().SetStockSaves (_stockFile);

			return true;
		}
	}

	public void SaveGameData()
	{
		// The live stock state is pulled from StockSaves first, so the file always reflects trades
		// made since the last save.
		_stockFile = StockSaves.GetInstance ().GetCurrentStockSaves ();
		// The last play time is read before UpdateFileIndex below stamps the current time. Because
		// of this order, the daily limit reset runs on the first save of a new day and not on
		// later ones.
		int lastPlayTime = SaveFileIndex.GetInstance ().GetLastPlayTime (GameSaveTool.GetInstance ()._curFileID);
		if (Tools.IsAnotherDay (lastPlayTime)) {
			mBuffCoinWatchTime 		= 10;
			mBuffVideoWatchTime 	= 3;
			mLotteryCoinTime 		= 10;
			mLotteryVideoTime 		= 3;
			mCurrentStockPlus 		= 0;
			mStockRemainTime 		= 5;
		}
		var saveCell = new SaveCell
		{
			name            = _name,
			healthPoint		= _healthPoint,
			happinessPoint	= _happinessPoint,
			relatePoint		= _relatePoint,
			money			= _curMoney,

			homeID			= _curHomeID,
			workID			= _curWorkID,
			dietID			= _curDietID,
			relateID		= _curRelateID,
			vehicleID		= _curVehicleID,
			lessonID		= _curLessonID,

			workedMonth		= _workedMonth,
			livedMonth		= _livedMonth,
			lessonedMonth	= _lessonedMonth,

			lastMonthWorkID = _lastMonthWorkID,
			lastMonthLiveID = _lastMonthLiveID,

			time			= Tools.timeStructToInt(_curTime),
			month			= _curMonth,
			age				= _curAge,
			DoubleCardRemainTime = _doubleCardRemainTime,
			learnBoostRemainTime = _learnBoostRemainTime,
			isLearnStockSkill 	= _isLearnStockSkill ? 1 : 0,
			PurchaseVehicles 	= _purchasedVehicle,
			lessonLearned       = _lessonLearned,
			tutorialArcheved 	= _tutorialArcheved,
			stockTutorialArcheved = _stockTutorialArcheved,

			persidentArcheveTime = _persidentArcheveTime,
			currentDay			= _currentDay,
			history				= _history,
			stockFile           = _stockFile,
			signInCount			= _signInCount,

			lastSignInTime		= _lastSignInTime,
			buffCoinWatchTime 	= mBuffCoinWatchTime,
			buffVideoWatchTime	= mBuffVideoWatchTime,
			healthBuffStage		= mHealthBuffStage,
			happnessBuffStage	= mHappnessBuffStage,
			relateBuffStage		= mRelateBuffStage,
			lotteryCoinTime		= mLotteryCoinTime,
			lotteryVideoTime	= mLotteryVideoTime,
			bStartStockPlus     = 1,
			currentStockPlus	= mCurrentStockPlus,
			stockRemainTime		= mStockRemainTime,
			remainBoostTime		= mRemainBoostTime,
			blackJackTutorial	= isBlackJackTutorial ? 1 : 0,
			selectCoolDown		= SelectCDManager.GetInstance().GetSaveFile()
		};

		string filePath = GetSaveFilePath ();
		// The same text that is written to disk is hashed into the index entry, so ReadSavedData
		// can later compare the two.
		string data = JsonUtility.ToJson(saveCell, true);
		Tools.SaveFile (filePath, data);
		// Work ID 0 (set during the tutorial) has no lookup and is reported as type 1.
		int workType = (_curWorkID == 0) ? 1 : GameSaveTool.GetInstance().GetWorkInfo(_curWorkID).type;
		FileCell cell = new FileCell () {
			name = saveCell.name, age = saveCell.age, time = saveCell.time, money = saveCell.money, fileID = GameSaveTool.GetInstance()._curFileID, md = GetFileMD(data), loginType = _loginType, workType = workType, isFinish = _isFinished, lastPlayTime = Tools.GetCurrentTimeStamp(), isPersident = _isPersidentArchive ? 1 : 0
		};
		SaveFileIndex.GetInstance().UpdateFileIndex (cell);

	}

	/// <summary>
	/// Hashes the JSON with a fixed suffix appended, so a file edited without redoing the hash the
	/// same way fails the check in ReadSavedData.
	/// </summary>
	string GetFileMD(string strJson)
	{
		string finalStr = strJson;
		finalStr += "ThisTheFirstGameOfMyCompanyAndHopeYouEnjoyIt";
		return Tools.GetStringMD (finalStr);
	}

	#endregion

	#region Dispatch Event
	/// <summary>
	/// Sends the event to the "PublishEvent" handler on the GameSystem object. If that object is
	/// not in the current scene, nothing is sent and no error is raised.
	/// </summary>
	void DispatchEvent(int eventID, string eventStr = "", NoticeType type = NoticeType.Notice)
	{
		var gameSystemObj = GameObject.Find("GameSystem");
		if (gameSystemObj) {
			EventMessage eventMessage = new EventMessage();
			eventMessage.eventID	= eventID;
			eventMessage.eventStr	= eventStr;
			eventMessage.eventType  = type;
			gameSystemObj.SendMessage("PublishEvent", eventMessage);
		}
	}

	void UpdateWorkedMonth()
	{
		DispatchEvent(3);
	}

	public void UpateName()
	{
		DispatchEvent (18);
	}

	/// <summary>
	/// Changing home restarts the lived-month count and syncs _lastMonthLiveID, so the next monthly
	/// tick counts from this home. Home 0 is announced by event only, with no text and no lookup.
	/// </summary>
	public void UpdateHomeID(int homeID)
	{
		if (_curHomeID == homeID) {
			return;
		}
		_curHomeID = homeID;
		_livedMonth = 0;
		_lastMonthLiveID = homeID;
		DispatchEvent(2);
		DispatchEvent (13);
		if (homeID == 0) {
			return;
		}
		string highlightName = string.Format ("<color=#fae13c>{0}</color>", GameSaveTool.GetInstance ().GetHomeInfo (_curHomeID).name);
		string content = string.Format (Tools.GetLang(33), highlightName);
		PushEvent (content);
		// Moving house counts as acting on the home tip, so its ignore count is cleared.
		ResetTipsRecord (TipsContentType.NeedHome);
	}

	/// <summary>
	/// With fromData true (used by the tutorial) no history entry is written. Otherwise the entry
	/// stores the new work ID together with the current age, money and other choices, which
	/// IsDoneThisWord later counts.
	/// </summary>
	public void UpdateWorkID(int workID, bool fromData = false)
	{
		if (_curWorkID == workID) {
			return;
		}

		if (!fromData) {
			var h = new History ();
			h.thatType    = (int)HistoryType.Normal;
			h.thatDay     = Tools.timeStructToInt (_curTime);
			h.thatWorkID  = workID;
			h.thatAge     = _curAge;
			h.thatMoney   = (int)_curMoney;
			h.thatHomeID  = _curHomeID;
			h.thatDietID  = _curDietID;
			h.thatRelateID= _curRelateID;
			h.thatVehicleID = _curVehicleID;

			AddPlayerHistory (h);
		}

		_curWorkID = workID;
		_workedMonth = 0;

		_lastMonthWorkID = workID;
		UpdateWorkedMonth();
		DispatchEvent(3);
		DispatchEvent (13);
		if (workID == 0) {
			return;
		}
		string highlightName = string.Format ("<color=#fae13c>{0}</color>", GameSaveTool.GetInstance ().GetWorkInfo (_curWorkID).name);
		string content = string.Format (Tools.GetLang(34), highlightName);
		PushEvent (content);
		// Reaching the work whose ID equals the work count ends the game with HappyEnd. It records
		// the years since 18 only the first time, so a later return keeps the first value.
		if (_curWorkID == GameSaveTool.GetInstance ()._workDict.Count) {
			_isPersidentArchive = true;
			if (_persidentArcheveTime == -1) {
				_persidentArcheveTime = _curAge - 18;
			}
			GameOver (GameOverType.HappyEnd);

		} else {
			_isPersidentArchive = false;
		}
		ResetTipsRecord (TipsContentType.NeedWork);
		// Runs after the history entry above has been added. A first-time job therefore counts 1
		// in IsDoneThisWord and still shows its lesson tips; on a second visit it counts 2 and
		// they are skipped.
		CheckNewPartLesson ();
		Singleton<LessonTipsExtra>.Instance.UpdateWork ();
	}

	public void UpdateDietID(int dietID)
	{
		if (_curDietID == dietID) {
			return;
		}
		_curDietID = dietID;
		DispatchEvent(7);
		DispatchEvent (13);
		if (dietID == 0) {
			return;
		}
		string highlightName = string.Format ("<color=#fae13c>{0}</color>", GameSaveTool.GetInstance ().GetDietInfo (_curDietID).name);
		string content = string.Format (Tools.GetLang(35), highlightName);
		PushEvent (content);
	}

	/// <summary>
	/// Moving from no relation to a relation first sets the relate value to 99. The announcement
	/// looks up the new ID before _curRelateID changes, so a later break can still name it.
	/// </summary>
	public void UpdateRelateID(int relateID)
	{
		if (_curRelateID == relateID) {
			return;
		}
		if (_curRelateID == 0 && relateID != 0) {
			UpdateRelate (99);
		}

		if (relateID != 0) {
			string highlightName = string.Format ("<color=#fae13c>{0}</color>", GameSaveTool.GetInstance ().GetRelateInfo (relateID).name);
			string content = string.Format (Tools.GetLang(36), highlightName);
			PushEvent (content);
		}
		_curRelateID = relateID;
		DispatchEvent(8);
		DispatchEvent (17);
		ResetTipsRecord (TipsContentType.NeedRelate);
	}

	/// <summary>
	/// Choosing a vehicle charges its price directly; UpdateMoney then floors the result at 0. For
	/// example, 500 money and a price of 800 gives -300, stored as 0. Setting vehicle 0 charges
	/// nothing.
	/// </summary>
	public void UpdateVehicleID(int vehicleID)
	{
		if (_curVehicleID == vehicleID) {
			return;
		}
		_curVehicleID = vehicleID;
		DispatchEvent(9);
		DispatchEvent (13);
		if (vehicleID != 0) {
			VehicleCell vehicle = GameSaveTool.GetInstance ().GetVehicleInfo (vehicleID);
			_curMoney -= vehicle.price;
			string highlightName = string.Format ("<color=#fae13c>{0}</color>", GameSaveTool.GetInstance ().GetVehicleInfo (_curVehicleID).name);
			string content = string.Format (Tools.GetLang(38), highlightName);
			PushEvent (content);
		}
		UpdateMoney (_curMoney);
		ResetTipsRecord (TipsContentType.NeedVehicle);
	}

	/// <summary>
	/// There is no same-ID early return. Every call, including lessonID 0 after a lesson ends or is
	/// cut off, gives back all three boost charges.
	/// </summary>
	public void UpdateLessonID(int lessonID)
	{
		_curLessonID = lessonID;
		mRemainBoostTime = 3;
		DispatchEvent(10);
		DispatchEvent (13);
		if (lessonID != 0) {
			string highlightName = string.Format ("<color=#fae13c>{0}</color>", GameSaveTool.GetInstance ().GetLessonInfo (_curLessonID).name);
			string content = string.Format (Tools.GetLang(39), highlightName);
			PushEvent (content);
		}
	}

	/// <summary>
	/// withAni only adds the gold pickup popup; the amount is added either way.
	/// </summary>
	public void AddMoney(int money, bool withAni = false)
	{
		UpdateMoney (_curMoney + money);
		if (withAni) {
			ShowGetItem ("shop/gold1", "x" + money);
		}
	}

	/// <summary>
	/// Floors at zero, so a charge larger than the balance still goes through and leaves 0.
	/// </summary>
	public void MinusMoney(int money)
	{
		long leftMoney = _curMoney - money;
		leftMoney = (leftMoney < 0) ? 0 : leftMoney;
		UpdateMoney (leftMoney);

	}

	/// <summary>
	/// All money writes end here. Negative values become 0, and the money event lets the UI
	/// refresh.
	/// </summary>
	public void UpdateMoney(long money)
	{
		_curMoney = (money >= 0) ? money : 0;
		DispatchEvent(4);
	}

	/// <summary>
	/// When raising health, bNormal false lets it pass 100, which reward items use. When lowering,
	/// the floor of 0 always applies.
	/// </summary>
	void ChangeHealth(float amount, bool bPlus, bool bNormal = true)
	{
		if (bPlus) {
			_healthPoint	 += amount;
			if (_healthPoint > 100 && bNormal) {
				_healthPoint = 100;
			}
		} else {
			_healthPoint	 -= amount;
			_healthPoint = (_healthPoint < 0) ? 0 : _healthPoint;
		}
		DispatchEvent(11);
	}

	void ChangeHappiness(float amount, bool bPlus, bool bNormal = true)
	{
		if (bPlus) {
			_happinessPoint	 += amount;
			if (_happinessPoint > 100 && bNormal) {
				_happinessPoint = 100;
			}
		} else {
			_happinessPoint	 -= amount;
			_happinessPoint = (_happinessPoint < 0) ? 0 : _happinessPoint;
		}

		DispatchEvent(12);
	}

	/// <summary>
	/// Does nothing without a current relation. The floor is -10, the same value a break sets,
	/// rather than 0.
	/// </summary>
	void ChangeRelate(float amount, bool bPlus, bool bNormal = true)
	{
		if (_curRelateID == 0) {
			return;
		}
		if (bPlus) {
			_relatePoint	 += amount;
			if (_relatePoint > 100 && bNormal) {
				_relatePoint = 100;
			}
		} else {
			_relatePoint	 -= amount;
			_relatePoint = (_relatePoint < -10.0f) ? -10.0f : _relatePoint;
		}
		DispatchEvent(8);
	}

	public void UpdateHealth(float health, bool bNormal = true)
	{
		if (bNormal) {
			_healthPoint = Tools.getFloatInRanger (health, 0, 100);
		} else {
			_healthPoint = health;
		}
		DispatchEvent (11);
	}

	public void UpdateHappiness(float happiness, bool bNormal = true)
	{
		if (bNormal) {
			_happinessPoint = Tools.getFloatInRanger (happiness, 0, 100);
		} else {
			_happinessPoint = happiness;
		}
		DispatchEvent (12);
	}

	/// <summary>
	/// With bNormal the value goes through Tools.getFloatInRanger with bounds -10 and 100, the same
	/// range ChangeRelate keeps.
	/// </summary>
	public void UpdateRelate(float relate, bool bNormal = true)
	{
		if (bNormal) {
			_relatePoint = Tools.getFloatInRanger (relate, -10.0f, 100);
		} else {
			_relatePoint = relate;
		}
		DispatchEvent (8);
	}

	/// <summary>
	/// The breakup text is built while _curRelateID still names the partner. UpdateRelateID(0) then
	/// clears it, and -10 leaves the relation value at its floor.
	/// </summary>
	public void UpdateRelateBreak()
	{
		if (_curRelateID != 0) {
			_isRelateBreak = true;
			string content = string.Format (Tools.GetLang(37), GameSaveTool.GetInstance ().GetRelateInfo (_curRelateID).name);
			PushEvent (content);
		}
		UpdateRelateID (0);
		UpdateRelate (-10.0f);
	}

	/// <summary>
	/// The counter reset happens before UpdateWorkID, so restarting the same work still zeroes the
	/// months even though UpdateWorkID returns early for an unchanged ID.
	/// </summary>
	public void StartWork(int workID)
	{
		_workedMonth = 0;
		UpdateWorkedMonth ();
		UpdateWorkID (workID);
	}

	public void StartLesson(int lessonID)
	{
		_lessonedMonth = 0;
		mRemainBoostTime = 3;
		UpdateLessonID (lessonID);
	}

	/// <summary>
	/// Returns one WorkFailedType code per unmet requirement, so an empty list means the work can
	/// be taken. Home, diet and relate requirements are compared numerically with the current IDs,
	/// so higher IDs count as better.
	/// </summary>
	public List<int> CheckWorkAvaliable(int workID)
	{
		List<int> result = new List<int> ();
		WorkCell workCell = GameSaveTool.GetInstance ().GetWorkInfo (workID);
		if (workCell.homeCD > _curHomeID) {
			result.Add ((int)WorkFailedType.HOME_CONDITON);
		}
		if (workCell.dietCD > _curDietID) {
			result.Add ((int)WorkFailedType.DIET_CONDITION);
		}
		if (workCell.relateCD > _curRelateID) {
			result.Add ((int)WorkFailedType.RELATE_CONDITION);
		}
		// Despite the name, true here means the lesson requirement is unmet. It becomes false when
		// no lesson is required or when the required one is in _lessonLearned. A lesson still in
		// progress does not count.
		bool isLessonAvaliable = true;
		if (workCell.lessonCD == 0) {
			isLessonAvaliable = false;
		}else{
			foreach (int lessonID in _lessonLearned) {
				if (lessonID == workCell.lessonCD) {
					isLessonAvaliable = false;
					break;
				}
			}
		}
		if (isLessonAvaliable) {
			result.Add ((int)WorkFailedType.LESSON_CONDITION);
		}
		if (workCell.vehicleCD != 0) {
			// The vehicle requirement is compared with the current vehicle's value, and having no
			// vehicle fails any requirement that is not zero.
			if (_curVehicleID == 0 || workCell.vehicleCD > GameSaveTool.GetInstance ().GetVehicleInfo (_curVehicleID).value) {
				result.Add ((int)WorkFailedType.VEHICLE_CONDITION);
			}
		}
		if (workCell.savingCD > _curMoney) {
			result.Add ((int)WorkFailedType.SAVING_CONDITON);
		}
		if (workCell.healthCD > _healthPoint) {
			result.Add ((int)WorkFailedType.HEALTH_CONDITON);
		}
		// Fails if too few months were worked in the current job, or if the target is more than
		// one ID above the current work. For example, from work 3, work 5 is refused while work 4
		// is allowed.
		if (workCell.workMCD > _workedMonth || workCell.id > _curWorkID + 1) {
			result.Add ((int)WorkFailedType.WORKMONTH_CONDITON);
		}

		return result;
	}

	/// <summary>
	/// Puts the activity on a 3-day cooldown. For example, type 2 with id 5 gives key 205.
	/// </summary>
	public void RecoredActivesCD(ActiveType type, int id)
	{
		int recordID = (int)type * 100 + id;
		if (_activeCDRecord.ContainsKey (recordID)) {
			_activeCDRecord [recordID] = 3;
		} else {
			_activeCDRecord.Add (recordID, 3);
		}
	}

	/// <summary>
	/// Activities with no record have never been done and are available. Otherwise they are
	/// available only once the countdown has reached 0.
	/// </summary>
	public bool GetActivesAvaliable(ActiveType type, int id)
	{
		bool result = true;
		int recordID = (int)type * 100 + id;
		if (_activeCDRecord.ContainsKey (recordID)) {
			result = _activeCDRecord [recordID] == 0;
		}
		return result;
	}

	/// <summary>
	/// Keys are copied first because writing to the dictionary while enumerating it would throw.
	/// Each daily call lowers every countdown by one, stopping at 0, so an activity done today is
	/// free again after three AddADay calls.
	/// </summary>
	public void ActivesCoolDown()
	{
		List<int> recordID = new List<int> ();
		foreach (KeyValuePair<int, int> item in _activeCDRecord) {
			recordID.Add (item.Key);
		}
		foreach (int id in recordID) {
			int value = _activeCDRecord [id];
			value--;
			if (value < 0) {
				value = 0;
			}
			_activeCDRecord [id] = value;
		}
		DispatchEvent (23);
	}

	/// <summary>
	/// The price goes through UpdateMoney, so an activity costing more than the balance still
	/// happens and leaves 0. The gain is capped at 100 and, for social activities, is ignored when
	/// there is no relation.
	/// </summary>
	public void DoSomeActives(ActiveType type, int id)
	{
		RecoredActivesCD (type, id);
		ActiveCell activeCell = GameSaveTool.GetInstance ().GetActiveInfo (type, id);
		UpdateMoney (_curMoney - activeCell.price);
		string msgSource = "";
		switch (type) {
		case ActiveType.SportsAc:
			{
				ChangeHealth (activeCell.plus, true, true);
				msgSource = Tools.GetLang (26);
				break;
			}
		case ActiveType.EnterAc:
			{
				ChangeHappiness (activeCell.plus, true, true);
				msgSource = Tools.GetLang (27);
				break;
			}
		case ActiveType.SocialAc:
			{
				ChangeRelate (activeCell.plus, true, true);
				msgSource = Tools.GetLang (28);
				break;
			}
		}
		string highlightPlus = string.Format ("<color=#fae13c>{0}</color>", activeCell.plus);
		string msgContent = string.Format (Tools.GetLang(29), activeCell.name, msgSource, highlightPlus);
		PushEvent (msgContent);
	}
	#endregion

	#region In Game Controller

	/// <summary>
	/// Moves the date forward by one day. Past the month's last day it wraps to day 1, and after
	/// December the year goes up, for example 12/31 becomes 1/1 of the next year. NextMonth runs
	/// before the day is written, and the day is set again afterwards.
	/// </summary>
	public void AddADay()
	{
		_isActiveDoneToday = false;
		_currentDay += 1;
		int nextDay = _curTime.day + 1;
		if (nextDay > Tools.getMaxDayOfTheMonth (_curTime)) {
			nextDay = 1;
			int nextMonth = _curTime.month + 1;
			if (nextMonth > 12) {
				nextMonth = 1;
				_curTime.year = _curTime.year + 1;
			}
			_curTime.month = nextMonth;
			_curTime.day = nextDay;
			NextMonth ();
		}
		_curTime.day = nextDay;
		DispatchEvent(1);

		// Stocks are updated and the game saved every day, not only at month end.
		StockSaves.GetInstance().UpdateStockMoney();
		SaveGameData();
		var shopObj = GameObject.Find("PlatformShop");
		// The comment prompt is only considered after 420 days in this session, and only when the
		// PlatformShop object exists.
		if(_currentDay >= 420 && !GameSaveTool.GetInstance().IsTodayCommented() && (shopObj)){
			shopObj.GetComponent<PlatformShop>().ShowComment();
		}
		ActivesCoolDown();
	}

	/// <summary>
	/// Order matters: money is settled first, because a bankruptcy changes work and home. Stat
	/// decay then reads the new state, and CheckNotice judges the decayed stats before the save.
	/// </summary>
	void NextMonth()
	{
		_curMonth += 1;
		// _curMonth counts 0..11, so a year ticks over every 12 calls. The age only rises at that
		// point.
		if (_curMonth >= 12) {
			_curMonth = 0;
			_curAge += 1;
			// Reaching 100 ends the game and returns at once, so no monthly economy or decay runs
			// for that month.
			if (_curAge >= 100) {
				bool bIsPer = _isPersidentArchive;
				if (bIsPer) {
					GameOver (GameOverType.LifeLackButWorth);
				} else {
					GameOver (GameOverType.LifeLack);
				}
				return;
			}

			DispatchEvent (6);
		}
		CalcMoneyMonthly ();

		CalcHealthMonthly ();
		CalcHappinessMonthly ();
		CalcRelateMontly ();
		CheckNotice ();
		SaveGameData ();

		DispatchEvent (22);

		PushLocalNotification ();

		Singleton<LessonTipsExtra>.Instance.NextMonth ();

		CareerEventData.Instance.CheckWorkEvent ();
	}

	public void PushLocalNotification(){
		var shopObj = GameObject.Find("PlatformShop");
		if(shopObj){
			shopObj.GetComponent<PlatformShop>().AddLocalNotification();
		}
	}

	/// <summary>
	/// Settles one month: pays wages (doubled while a double card lasts), subtracts the fixed costs
	/// of home, diet, relation and vehicle, then pays for the lesson only if money remains. The
	/// result decides bankruptcy warnings, lesson progress and whether the lesson is cut off.
	/// </summary>
	void CalcMoneyMonthly()
	{
		int incomeMoney = GameSaveTool.GetInstance().GetWorkInfo(_curWorkID).price;
		int outcomeHouse = GameSaveTool.GetInstance().GetHomeInfo(_curHomeID).price;
		int outcomeDiet = GameSaveTool.GetInstance().GetDietInfo(_curDietID).price;
		int outcomeRelate = (_curRelateID == 0) ? 0 : GameSaveTool.GetInstance().GetRelateInfo(_curRelateID).price;
		int outcomeVehicle = (_curVehicleID == 0) ? 0 : GameSaveTool.GetInstance().GetVehicleInfo(_curVehicleID).monthlyPayment;
		int outcomeLesson = (_curLessonID == 0) ? 0 : GameSaveTool.GetInstance().GetLessonInfo(_curLessonID).price;
		int lastLessonID = _curLessonID;

		if (_doubleCardRemainTime > 0) {
			incomeMoney *= 2;
			_doubleCardRemainTime--;
			string doubleContent = "";
			if (_doubleCardRemainTime > 0) {
				// With exactly 12 months left, the localized text is wrapped in a purple color
				// tag. The closing and reopening tags passed as the argument keep the number in
				// its yellow highlight inside that wrapper.
				if (_doubleCardRemainTime == 12){
					string frontpart =  "<color=#e179ff>" + Tools.GetLang(30) +"</color>";
					string highlightRemain = string.Format ("<color=#fae13c>{0}</color>", _doubleCardRemainTime);
					doubleContent = string.Format (frontpart, "</color>" + highlightRemain + "<color=#e179ff>");
				}else{
					string highlightRemain = string.Format ("<color=#fae13c>{0}</color>", _doubleCardRemainTime);
					doubleContent = string.Format (Tools.GetLang(30), highlightRemain);
				}
			} else {
				doubleContent = string.Format (Tools.GetLang(31));
			}
			PushEvent (doubleContent);
		}
		long	income = _curMoney + incomeMoney;
		int     spent = outcomeHouse + outcomeDiet + outcomeRelate + outcomeVehicle;
		bool    cutOff = false;
		_inCome = incomeMoney;
		_outCome = spent;
		// Example: money 0, wage 3000, fixed costs 2500 and lesson 800 give 3000, which covers
		// costs but not 3300, so money becomes 500 and the lesson is cut off. With 1000 money,
		// 4000 covers everything and leaves 700.
		if (income >= spent && income < spent + outcomeLesson) {
			cutOff = true;
			_curMoney = income - spent;
			_isGoingToBreakOut = false;
		} else if (income < spent) {
			if (_isGoingToBreakOut) {
				BreakOut ();
			} else {
				_curMoney = 0;
				_isGoingToBreakOut = true;
				NoticeGoingToBreakOut ();
			}
		} else {
			_curMoney         = income - spent - outcomeLesson;
			if (outcomeLesson > 0) {
				// Without boost cards the lesson gains one month. With cards, only the card months
				// are added.
				if (_learnBoostRemainTime == 0) {
					_lessonedMonth += 1;
				} else {
					var lessonInfo = GameSaveTool.GetInstance ().GetLessonInfo (_curLessonID);
					// lessonLeft is zero, not negative, once progress has reached costTime, so the
					// card adds nothing and keeps its months.
					var lessonLeft = Math.Max(0, lessonInfo.costTime - _lessonedMonth);
					int boostAdd = 0;
					// Example: costTime 24, 20 months done and 6 card months give lessonLeft 4.
					// Four months are added, 2 card months stay, and the lesson reaches 24.
					if (lessonLeft > _learnBoostRemainTime) {
						boostAdd = _learnBoostRemainTime;
						_learnBoostRemainTime = 0;
					} else {
						boostAdd = lessonLeft;
						_learnBoostRemainTime -= lessonLeft;
					}
					_lessonedMonth += boostAdd;

					string boostNoticeSource = GameSaveTool.GetInstance()._isChinese ? "使用学习加速卡学习，加速进度{0}个月，剩余加速时间:{1}个月。" : "Learning acceleration cards accelerated for {0} months.{1} months left.";
					string boostNoticeContent = string.Format (boostNoticeSource, string.Format("<color=#fae13c>{0}</color>", boostAdd), string.Format("<color=#fae13c>{0}</color>", _learnBoostRemainTime));
					PushEvent (boostNoticeContent);
				}
			}
			_isGoingToBreakOut = false;
		}

		// Captured after this month's progress but before CompletLearing can reset it, so the
		// monthly panel shows the final count.
		int lastLessonMonth = _lessonedMonth;

		if (_lastMonthWorkID == _curWorkID){
			_workedMonth += 1;
		}else{
			_workedMonth = 0;
			_lastMonthWorkID = _curWorkID;
		}

		if (_lastMonthLiveID == _curHomeID) {
			_livedMonth += 1;
		}else{
			_livedMonth = 0;
			_lastMonthLiveID = _curHomeID;
		}

		bool completeLearning = false;
		if (outcomeLesson > 0) {
			// Only a paid lesson is checked for completion. A cut-off month adds no progress.
			completeLearning = CompletLearing ();
		}
		_isLessonStopped = cutOff;
		UpdateWorkedMonth ();
		UpdateMoney (_curMoney);
		DispatchEvent (13);
		string content = string.Empty;

		if (cutOff) {
			//learning stop because of low money.
			content = Tools.GetLang (32);
			PushEvent (content);
			UpdateLessonID (0);

		} 
		DispatchEvent(21);
		// A cut-off month reports no lesson cost on the panel, since the lesson was not paid.
		outcomeLesson = cutOff ? 0 : outcomeLesson;

		// When Canvas/Panel exists but PanelMonthly is not found, the summary is queued for
		// ShowSavedEvent. When Canvas/Panel itself is missing, the summary is dropped.
		GameObject canvasObj = GameObject.Find ("Canvas/Panel");
		if (canvasObj) {
			Transform monthlyTransform = canvasObj.transform.Find ("PanelMonthly");
			if (monthlyTransform) {
				monthlyTransform.GetComponent<monthlyPanel>().UpdateEvent(_inCome, _outCome, outcomeHouse, outcomeDiet, outcomeRelate, outcomeVehicle, outcomeLesson, lastLessonID, lastLessonMonth);
			}else{
				var param = new MonthlyParam();
				param._inCome		= _inCome;
				param._outCome		= _outCome;
				param._houseRent 	= outcomeHouse;
				param._dietRent		= outcomeDiet;
				param._relateRent	= outcomeRelate;
				param._vehicleRent	= outcomeVehicle;
				param._lessonRent	= outcomeLesson;
				param._lessonID		= lastLessonID;
				param.lessonedMonth	= lastLessonMonth;
				AddMonthlyEventNotPushed (param);
			}
		}

	}

	/// <summary>
	/// Clears work, home and diet to 0 for the tutorial. The work change uses fromData so it leaves
	/// no history entry.
	/// </summary>
	public void StartTutorial()
	{
		PauseGame ();
		UpdateWorkID (0, true);
		UpdateHomeID (0);
		UpdateDietID (0);
		_isTutorialing = true;
	}

	public void FinishedTutorial()
	{
		_isTutorialing = false;
		AdsManager.Instance.ShowBannerAds();
		// If the tutorial left the player without a real job (0) or at the first one, the first
		// home, diet and work are restored. Going from 0 to 1 writes a normal history entry.
		if (_curWorkID == 1 || _curWorkID == 0) {
			UpdateHomeID (1);
			UpdateDietID (1);
			UpdateWorkID (1);
		}
		SaveGameData ();

		ResumeGame ();
	}

	/// <summary>
	/// The bankruptcy entry records the work held at that moment, with money and the other choices
	/// zeroed. The player is then reset to the first home, diet and work, loses the vehicle and all
	/// bought vehicles, and any relation is broken.
	/// </summary>
	public void BreakOut() {
		History h = new History ();
		h.thatType    = (int)HistoryType.Bankrupt;
		h.thatDay     = Tools.timeStructToInt(_curTime);
		h.thatWorkID  = _curWorkID;
		h.thatAge     = _curAge;
		h.thatMoney   = 0;
		h.thatHomeID  = 0;
		h.thatDietID  = 0;
		h.thatRelateID= 0;
		h.thatVehicleID = 0;

		AddPlayerHistory (h);

		UpdateMoney (0);
		UpdateHomeID (1);
		UpdateDietID (1);
		UpdateVehicleID (0);
		UpdateRelateBreak ();
		UpdateWorkID (1);
		_purchasedVehicle.Clear ();
		_isGoingToBreakOut = false;
		SaveGameData ();
	}

	/// <summary>
	/// Loss multiplier by work type: 1.3 to 2.2 for types 1 to 5, 1.0 for any other type. It
	/// applies only after a relation break or while tips are being ignored; otherwise the result is
	/// 1.
	/// </summary>
	float GetVarY()
	{
		int workType = GameSaveTool.GetInstance().GetWorkInfo(_curWorkID).type;
		float varY = 1.0f;
		switch (workType) {
		case 1:
			varY = 1.3f;
			break;
		case 2:
			varY = 1.6f;
			break;
		case 3:
			varY = 1.8f;
			break;
		case 4:
			varY = 2.0f;
			break;
		case 5:
			varY = 2.2f;
			break;
		}

		return (_isRelateBreak || _isNoticeIgnore) ? varY : 1;
	}

	/// <summary>
	/// Example: health 50, 8 months worked, work type 2, no multiplier and no buff: 100/50 * 0.5 +
	/// (0.7 + 0.667) = 2.367 points lost. With buff stage 10 the loss is multiplied by 0.95, giving
	/// about 2.25.
	/// </summary>
	public void CalcHealthMonthly()
	{
		int workType = GameSaveTool.GetInstance().GetWorkInfo(_curWorkID).type;
		float finalN = GetNWithWorkType (workType);
		float varY = GetVarY ();
		float tempHealth = (_healthPoint > 100) ? 100 : _healthPoint;
		float healthPointWithoutAdd = (100.0f / tempHealth * (_workedMonth / 16.0f) + (finalN + workType / 3.0f)) * varY;
		healthPointWithoutAdd *= (1 - 0.005f * mHealthBuffStage);
		ChangeHealth (healthPointWithoutAdd, false, true);
	}

	public void CalcHappinessMonthly()
	{
		int workType = GameSaveTool.GetInstance().GetWorkInfo(_curWorkID).type;
		float finalN = GetNWithWorkType (workType);
		float varY = GetVarY ();
		// Without a relation the relation term uses 100, so it adds the base amount unchanged. A
		// low relation value makes this term grow.
		float relateTemp = (_curRelateID == 0) ? 100 : _relatePoint;
		float tempHappiness = (_happinessPoint > 100) ? 100 : _happinessPoint;
		float happinessPointWithoutAdd = (100.0f / tempHappiness * (_workedMonth / 16.0f) +
			100.0f / relateTemp * (finalN + workType / 3.0f)) * varY;
		happinessPointWithoutAdd *= (1 - 0.005f * mHappnessBuffStage);
		ChangeHappiness (happinessPointWithoutAdd, false, true);
	}

	/// <summary>
	/// Relation decay depends on happiness and health but ignores the break and ignored-tip
	/// multiplier.
	/// </summary>
	public void CalcRelateMontly()
	{
		if (_curRelateID == 0) {
			return;
		}
		int workType = GameSaveTool.GetInstance().GetWorkInfo(_curWorkID).type;
		float finalN = GetNWithWorkType (workType);
		float tempHappiness = (_happinessPoint > 100) ? 100 : _happinessPoint;
		float tempHealth = (_healthPoint > 100) ? 100 : _healthPoint;
		float relatePointWithoutAdd = 100.0f / tempHappiness * (_workedMonth / 16.0f) +
			100.0f / tempHealth * (finalN + workType / 3.0f);
		relatePointWithoutAdd *= (1 - 0.005f * mRelateBuffStage);
		ChangeRelate (relatePointWithoutAdd, false, true);
	}

	/// <summary>
	/// Base monthly decay by work type, from 0.6 to 1.2 for types 1 to 5. Any other type
	/// contributes 0.
	/// </summary>
	public float GetNWithWorkType(int workType)
	{
		float finalN = 0;
		switch (workType) {
		case 1:
			finalN = 0.6f;
			break;
		case 2:
			finalN = 0.7f;
			break;
		case 3:
			finalN = 0.8f;
			break;
		case 4:
			finalN = 1.0f;
			break;
		case 5:
			finalN = 1.2f;
			break;
		}

		return finalN;
	}

	/// <summary>
	/// Finished once the months studied reach the lesson's costTime. The lesson is then added to
	/// _lessonLearned, the counter resets, and UpdateLessonID(0) also gives back boost charges.
	/// </summary>
	public bool CompletLearing()
	{
		var lessonInfo = GameSaveTool.GetInstance ().GetLessonInfo (_curLessonID);
		if (_lessonedMonth >= lessonInfo.costTime) {
			_lessonLearned.Add (_curLessonID);
			_lessonedMonth = 0;
			string content = string.Format (Tools.GetLang(40), GameSaveTool.GetInstance ().GetLessonInfo (_curLessonID).name);
			PushEvent (content);
			UpdateLessonID (0);
			return true;
		}

		return false;
	}

	public void PauseGame()
	{
		_isGamePause = true;
		DispatchEvent(14);
	}

	public void ResumeGame()
	{
		_isGamePause = false;
		DispatchEvent(15);
	}

	public void PushEvent(string content)
	{
		DispatchEvent (16, content);
		AddEventList (content);
	}

	/// <summary>
	/// Keeps only the newest 20 texts: each addition past 20 drops the oldest.
	/// </summary>
	void AddEventList(string content)
	{
		_eventList.Add(content);
		if (_eventList.Count > 20) {
			_eventList.RemoveAt (0);
		}
	}

	/// <summary>
	/// Replays the stored texts to the event log. If the monthly panel is found, queued monthly
	/// texts and summaries are sent to it and then cleared, so each is delivered once.
	/// </summary>
	public void ShowSavedEvent()
	{
		foreach (var content in _eventList) {
			DispatchEvent (16, content);
		}

		GameObject canvasObj = GameObject.Find ("Canvas/Panel");
		if (canvasObj) {
			Transform monthlyTransform = canvasObj.transform.Find ("PanelMonthly");
			if (monthlyTransform) {
				monthlyTransform.GetComponent<monthlyPanel>().ShowAllSavedEvent(_monthlyEventList);
				_monthlyEventList.Clear();
				foreach (var param in _monthlyParam) {
					monthlyTransform.GetComponent<monthlyPanel>().UpdateEvent(param._inCome, param._outCome, param._houseRent, param._dietRent, param._relateRent, param._vehicleRent, param._lessonRent, param._lessonID, param.lessonedMonth);
				}
				_monthlyParam.Clear();
			}
		}
	}

	/// <summary>
	/// The caller's list is stored by reference, so later changes the caller makes to it show up
	/// here.
	/// </summary>
	public void AddMonthlyEventList(List<string> vs)
	{
		_monthlyEventList.Clear ();
		_monthlyEventList = vs;
	}
	public void AddMonthlyEventNotPushed(MonthlyParam param)
	{
		_monthlyParam.Add (param);
	}
	void ShowNotice(NoticeParamer paramer)
	{
		var gameSystemObj = GameObject.Find("GameSystem");
		if (gameSystemObj) {
			gameSystemObj.SendMessage ("ShowNoticePanel", paramer);
		}
	}

	/// <summary>
	/// Only the first queued notice is shown right away. Later ones wait until FinishedNotice
	/// removes the ones before them.
	/// </summary>
	public void PushNotice(NoticeParamer paramer)
	{
		if (_pushList.Count == 0) {
			ShowNotice (paramer);
		}
		_pushList.Add (paramer);
	}

	/// <summary>
	/// Resumes the game even when the queue is empty, then shows the next waiting notice if there
	/// is one.
	/// </summary>
	public void FinishedNotice()
	{
		GetInstance ().ResumeGame ();
		if (_pushList.Count == 0) {
			return;
		}
		_pushList.RemoveAt (0);
		if (_pushList.Count > 0) {
			NoticeParamer paramerNext = _pushList [0];
			ShowNotice (paramerNext);
		}
	}

	/// <summary>
	/// Example: two NeedWork tips without changing job make its count 2, which sets
	/// _isNoticeIgnore, so GetVarY applies the work multiplier to health and happiness losses.
	/// </summary>
	void AddTipsRecord(TipsContentType type)
	{
		if (_tipsDict.ContainsKey (type)) {
			_tipsDict [type] += 1;
		} else {
			_tipsDict.Add (type, 1);
		}
		foreach (KeyValuePair<TipsContentType, int> item in _tipsDict) {
			if (item.Value >= 2) {
				_isNoticeIgnore = true;
			}
		}
	}

	/// <summary>
	/// Clears one tip type. The ignore flag stays set while any other type is still at 2 or more.
	/// </summary>
	void ResetTipsRecord(TipsContentType type)
	{
		if (_tipsDict.ContainsKey (type)) {
			_tipsDict [type] = 0;
		}
		int haveRecord = 0;
		foreach (KeyValuePair<TipsContentType, int> item in _tipsDict) {
			if (item.Value >= 2) {
				haveRecord += 1;
				break;
			}
		}
		if (haveRecord == 0) {
			_isNoticeIgnore = false;
		}
	}

	/// <summary>
	/// Runs once a month after decay. Reaching 0 happiness or health ends the game, with the Worth
	/// variant when _isPersidentArchive is set. At 30 or less a notice with a recovery choice is
	/// queued, and at 50 or less a plain notice. Both stats are checked independently.
	/// </summary>
	void CheckNotice()
	{
		bool isChinese = GameSaveTool.GetInstance ()._isChinese;

		if (_happinessPoint <= 0) {
			bool isPsd = _isPersidentArchive;
			if (isPsd) {
				GameOver (GameOverType.HappinessLackButWorth);
			} else {
				GameOver (GameOverType.HappinessLack);
			}
		} else if (_happinessPoint <= 30) {
			string negativeText = isChinese ? "去娱乐" : "Entertainment";
			string potivieText = isChinese ? "恢复心情到70" : "Resume mood index to 70";
			NoticeParamer paramer = new NoticeParamer
			{
				content			= Tools.GetLang(41),
				title			= isChinese ? "心情" : "Mood",
				titlePath		= "mainScene/happiness",
				noticeType		= NoticeType.Select,
				noticeExeType	= NoticeExeType.RecoverHappiness,
				txtPositive		= potivieText,
				txtNegative		= negativeText,
				noticeSubType	= NoticeSubExeType.GoEntain
			};
			PushNotice(paramer);
		} else if (_happinessPoint <= 50) {
			string tipText = isChinese ? "去娱乐" : "Entertainment";
			NoticeParamer paramer = new NoticeParamer
			{
				content			= Tools.GetLang(42),
				title			= isChinese ? "心情" : "Mood",
				titlePath		= "mainScene/happiness",
				noticeType		= NoticeType.Notice,
				noticeExeType	= NoticeExeType.RecoverHappiness,
				txtNegative		= tipText,
				noticeSubType	= NoticeSubExeType.GoEntain
			};
			PushNotice(paramer);
		}

		if (_healthPoint <= 0) {
			bool isPsd = _isPersidentArchive;
			if (isPsd) {
				GameOver (GameOverType.HealthLackButWorth);
			} else {
				GameOver (GameOverType.HealthLack);
			}
		} else if (_healthPoint <= 30) {
			string negativeText = isChinese ? "去运动" : "Sports";
			string potivieText = isChinese ? "恢复健康到70" : "Resume health index to 70";
			NoticeParamer paramer = new NoticeParamer
			{
				content			= Tools.GetLang(43),
				title			= isChinese ? "健康" : "Health",
				titlePath		= "mainScene/health",
				noticeType		= NoticeType.Select,
				noticeExeType	= NoticeExeType.RecoverHealth,
				txtPositive		= potivieText,
				txtNegative		= negativeText,
				noticeSubType	= NoticeSubExeType.GoSports
			};
			PushNotice(paramer);
		} else if (_healthPoint <= 50) {
			string tipText = isChinese ? "去运动" : "Sports";
			NoticeParamer paramer = new NoticeParamer
			{
				content			= Tools.GetLang(44),
				title			= isChinese ? "健康" : "Health",
				titlePath		= "mainScene/health",
				noticeType		= NoticeType.Notice,
				noticeExeType	= NoticeExeType.RecoverHealth,
				txtNegative		= tipText,
				noticeSubType	= NoticeSubExeType.GoSports
			};
			PushNotice(paramer);
		}

		// Work tips start after 24 months in one job, with a stronger text after 48. They are not
		// given for the work whose ID equals the work count.
		if (_workedMonth > 48 && _curWorkID < GameSaveTool.GetInstance ()._workDict.Count) {
			string content = Tools.GetLang(45);
			PushEvent (content);
			AddTipsRecord (TipsContentType.NeedWork);
		} else if (_workedMonth > 24 && _curWorkID < GameSaveTool.GetInstance ()._workDict.Count) {
			string content = Tools.GetLang(46);
			PushEvent (content);
			AddTipsRecord (TipsContentType.NeedWork);
		}

		if (_curRelateID != 0) {
			// At 0 or less an active relation breaks. Otherwise the thresholds are 30 and 50, like
			// the other stats, except the Select tier here uses less than 30.
			if (_relatePoint <= 0) {
				UpdateRelateBreak ();
			}else if (_relatePoint < 30) {
				string negativeText = isChinese ? "去陪她" : "Go date";
				string potivieText = isChinese ? "恢复甜蜜到70" : "Resume love index to 70";
				NoticeParamer paramer = new NoticeParamer
				{
					content			= Tools.GetLang(47),
					title			= isChinese ? "甜蜜" : "Sweet Value",
					titlePath		= "mainScene/relate",
					noticeType		= NoticeType.Select,
					noticeExeType	= NoticeExeType.RecoverRelate,
					txtPositive		= potivieText,
					txtNegative		= negativeText,
					noticeSubType   = NoticeSubExeType.GoSocial
				};
				PushNotice(paramer);   
			} else if (_relatePoint <= 50) {
				string negativeText = isChinese ? "去陪她" : "Go date";
				NoticeParamer paramer = new NoticeParamer
				{
					content			= Tools.GetLang(48),
					title			= isChinese ? "甜蜜" : "Sweet Value",
					titlePath		= "mainScene/relate",
					noticeType		= NoticeType.Notice,
					noticeExeType	= NoticeExeType.RecoverRelate,
					txtNegative		= negativeText,
					noticeSubType	= NoticeSubExeType.GoSocial
				};
				PushNotice(paramer);
			}
		}

		if (_livedMonth > 12 && _curHomeID < GameSaveTool.GetInstance ()._homeDict.Count) {
			if (GameSaveTool.GetInstance().GetWorkInfo(_curWorkID).type > 3) {
				string content = Tools.GetLang(49);
				PushEvent (content);
				AddTipsRecord (TipsContentType.NeedHome);
			} else {
				string content = Tools.GetLang(50);
				PushEvent (content);
				AddTipsRecord (TipsContentType.NeedHome);
			}
		}
		// Tips prepare for the next work. A lesson currently being studied already counts as
		// meeting its requirement, unlike in CheckWorkAvaliable.
		WorkCell nextWorkCell = GameSaveTool.GetInstance ().GetNextWorkInfo (_curWorkID);
		if (nextWorkCell != null && nextWorkCell.lessonCD > 0) {
			bool isLearned = false;
			if (_curLessonID == nextWorkCell.lessonCD) {
				isLearned = true;
			}
			if (!isLearned) {
				foreach (int lessonID in _lessonLearned) {
					if (lessonID == nextWorkCell.lessonCD) {
						isLearned = true;
						break;
					}
				}
			}
			if (!isLearned) {
				string content = Tools.GetLang(52);
				PushEvent (content);
			}
		}
		if (nextWorkCell != null && nextWorkCell.vehicleCD != 0) {
			if (_curVehicleID == 0 || nextWorkCell.vehicleCD > GameSaveTool.GetInstance ().GetVehicleInfo (_curVehicleID).value) {
				if (_curVehicleID == 0) {
					PushEvent (Tools.GetLang (53));
				} else {
					PushEvent (Tools.GetLang (54));
				}
				AddTipsRecord (TipsContentType.NeedVehicle);
			}
		}
		if (nextWorkCell != null && nextWorkCell.relateCD > 0 && _curRelateID == 0) {
			AddTipsRecord (TipsContentType.NeedRelate);
			PushEvent (Tools.GetLang (51));
			// At tutorial step 6, the first time a relation is needed, the tutorial is resumed:
			// banner ads are hidden and the game is paused.
			if (_tutorialArcheved == 6){
				var tObj = GameObject.Find("Tutorial");
				if(tObj){
					AdsManager.Instance.HideBannerAds();
					GetInstance().PauseGame();
					GetInstance()._isTutorialing = true;
					tObj.GetComponent<Tutorial>().NextTutorial(_tutorialArcheved);
					DispatchEvent(24);
				}
			}
		}
	}

	void NoticeGoingToBreakOut()
	{
		bool isChinese = GameSaveTool.GetInstance ()._isChinese;

		NoticeParamer paramer = new NoticeParamer
		{
			content			= Tools.GetLang(55),
			title			= isChinese ? "破产" : "Bankrupt",
			titlePath		= "mainScene/coin",
			noticeType		= NoticeType.Select,
			noticeExeType	= NoticeExeType.BuyMoney,
		};

		PushNotice(paramer);
	}

	public void TestBecomePresident()
	{
		GameOver (GameOverType.HappyEnd);
	}

	/// <summary>
	/// Saves before the scene switch so the file index records the finished state. Non-happy
	/// endings report final money to PlatformShop; a HappyEnd reports the age instead.
	/// </summary>
	void GameOver(GameOverType type)
	{
		_curGameOverType = type;
		_isFinished = (type == GameOverType.HappyEnd) ? 0 : 1;
		if (_isFinished == 1) {
			var platformObj = GameObject.Find("PlatformShop");
			if (platformObj) {
				platformObj.GetComponent<PlatformShop>().Report(_curMoney);
			}
		} else if (type == GameOverType.HappyEnd) {
			var platformObj = GameObject.Find("PlatformShop");
			if (platformObj) {
				platformObj.GetComponent<PlatformShop>().ReportWhenPrSuc(_curAge);
			}
		}
		SaveGameData ();
		SceneManager.LoadScene ("Scenes/GameOver");
	}

	/// <summary>
	/// Clears state that lives only in memory and is not saved, so the next slot loaded does not
	/// inherit tips, cooldowns, queued events or notices.
	/// </summary>
	public void BackToStartScene()
	{
		_isRelateBreak = false;
		_isNoticeIgnore = false;
		_tipsDict.Clear();
		_activeCDRecord.Clear();
		_eventList.Clear();
		_monthlyEventList.Clear();
		_monthlyParam.Clear ();
		_pushList.RemoveRange(0, _pushList.Count);
		SceneManager.LoadScene ("Scenes/StartScene");
	}

	public void RandomParkEvent()
	{
		// Random.Range(1, 100) gives 1 to 99. Group chances are read as running thresholds in
		// dictionary order. For example, a roll of 45 against {1:30, 2:70, 3:100} picks group 2.
		int randomGroup = UnityEngine.Random.Range (1, 100);
		int groupIndex = 0;
		foreach (var group in GameSaveTool.GetInstance()._parkEventChanceDict) {
			if (randomGroup <= group.Value) {
				groupIndex = group.Key;
				break;
			}
		}

		// A second roll picks the first event in that group whose singleChance is at least the
		// roll. If none qualifies, eventID stays 0 and that ID is looked up.
		int randomChance = UnityEngine.Random.Range (1, 100);
		int eventID = 0;
		foreach (var item in GameSaveTool.GetInstance()._parkEventDict) {
			if (item.Value.groupIndex == groupIndex && randomChance <= item.Value.singleChance) {
				eventID = item.Value.id;
				break;
			}
		}
		_ParkEventID = eventID;
		
		ParkEventCell pEvent = GameSaveTool.GetInstance ().GetParkEventInfo (eventID);
		PushEvent (pEvent.desc);
		if (pEvent.effectType == (int)ParkEffectType.MoneyLast) {
			UpdateMoney (_curMoney - pEvent.effectAmount);
		} else if (pEvent.effectType == (int)ParkEffectType.MoneyGet) {
			UpdateMoney (_curMoney + pEvent.effectAmount);
		} else if (pEvent.effectType == (int)ParkEffectType.HealthGet) {
			ChangeHealth(pEvent.effectAmount, true, true);
		} else if (pEvent.effectType == (int)ParkEffectType.HappinessGet) {
			ChangeHappiness (pEvent.effectAmount, true, true);
		}
	}
	#endregion
	#region BufferSituation
	/// <summary>
	/// Costs 2000 through MinusMoney, which floors at 0, so a buff can be bought with less money
	/// than that. Uses are limited by the daily count.
	/// </summary>
	public void BuffedWithCoin(BuffType type)
	{
		if (mBuffCoinWatchTime > 0) {
			mBuffCoinWatchTime -= 1;
			MinusMoney (2000);
			AddBuff (type);
		}
	}

	public void BufferWithVideo(BuffType type)
	{
		if (mBuffVideoWatchTime > 0) {
			mBuffVideoWatchTime -= 1;
			AddBuff (type);
		}
	}

	/// <summary>
	/// Stages are capped at 40, so the largest reduction is 1 - 0.005 * 40 = 0.8, one fifth off the
	/// monthly loss.
	/// </summary>
	void AddBuff(BuffType type)
	{
		int maxBufferTime = 40;
		string path = "Buff/";
		switch(type)
		{
		case BuffType.HealthBuff:
			mHealthBuffStage += 1;
			mHealthBuffStage = mHealthBuffStage > maxBufferTime ? maxBufferTime : mHealthBuffStage;
			path += "imgHealth";
			break;
		case BuffType.HappnessBuff:
			mHappnessBuffStage += 1;
			mHappnessBuffStage = mHappnessBuffStage > maxBufferTime ? maxBufferTime : mHappnessBuffStage;
			path += "imgHappness";
			break;
		case BuffType.RelateBuff:
			mRelateBuffStage += 1;
			mRelateBuffStage = mRelateBuffStage > maxBufferTime ? maxBufferTime : mRelateBuffStage;
			path += "imgRelate";
			break;
		default:
			break;
		}
		ShowGetItem(path, "+" + 0.5f);
		SaveGameData ();
	}
	#endregion
	#region Lottery

	/// <summary>
	/// Only spends the attempt and the 2000 fee; the prize is not decided here.
	/// </summary>
	public void LotteryWithCoin()
	{
		if (mLotteryCoinTime > 0) {
			mLotteryCoinTime -= 1;
			MinusMoney (2000);
		}
	}

	public void LotteryWithVideo()
	{
		if (mLotteryVideoTime > 0) {
			mLotteryVideoTime -= 1;
		}
	}

	/// <summary>
	/// Reward IDs 2001 to 2003 raise health, happiness or relation with the 100 cap turned off. The
	/// relation reward is ignored without a partner.
	/// </summary>
	public void AddPlayerAttribute(int id, int amount)
	{
		if (id == 2001) {
			ChangeHealth(amount, true, false);
		} else if (id == 2002) {
			ChangeHappiness(amount, true, false);
		} else if (id == 2003) {
			if (_curRelateID != 0) {
				ChangeRelate(amount, true, false);
			}
		}
		SaveGameData ();
	}

	/// <summary>
	/// Adds cards without saving or showing a popup, unlike AddDoubleCard and AddBoostCard.
	/// </summary>
	public void AddPlayerCard(int id, int amount)
	{
		if (id == 3001) {
			_doubleCardRemainTime += amount;
		} else if (id == 3002) {
			_learnBoostRemainTime += amount;
		}
	}
	#endregion
	#region Shop

	// New Buy Way
	public void ShowShop()
	{
		DispatchEvent (20, string.Empty, NoticeType.Notice);
	}

	/// <summary>
	/// Keeps the item until the store reports back, and pauses the game unless the shop panel
	/// already handles that.
	/// </summary>
	public void BuyShopItem(ShopGoodsCell info, bool shallClose = false)
	{
		_curBuyStuffInfo = info;
		_shallClosePanelAfterPurchase = shallClose;
		if (!_isShopPanelOpenning) {
			PauseGame ();
		}
		string stuffID = info.iosID + string.Empty;
		GameObject platformObj = GameObject.Find ("PlatformShop");
		if (platformObj) {
			platformObj.GetComponent<PlatformShop>().Buy(stuffID);
		}
	}

	/// <summary>
	/// Calls with no pending purchase are ignored. Money, card, boost, vehicle and stock skill
	/// items are matched by type; items with IDs 1 to 3 set health, happiness or relation directly
	/// to effectNum.
	/// </summary>
	public void GetShopItemSuccess(string stuffID = "")
	{
		if (_curBuyStuffInfo == null) {
			return;
		}
		if (!_isShopPanelOpenning) {
			ResumeGame ();
		}
		if (_curBuyStuffInfo.type == (int)ShopGoodsType.MoneyType) {
			UpdateMoney (_curMoney + _curBuyStuffInfo.effectNum);
			ShowGetItem (_curBuyStuffInfo.path, "+" + _curBuyStuffInfo.effectNum);
			PushEvent (string.Format (Tools.GetLang (23), Tools.formatMoneyWithComma(_curBuyStuffInfo.effectNum, 3)));
		} else if (_curBuyStuffInfo.type == (int)ShopGoodsType.CardType) {
			_doubleCardRemainTime += _curBuyStuffInfo.effectNum;
			ShowGetItem (_curBuyStuffInfo.path, "x" + _curBuyStuffInfo.effectNum);
			string highlightRemain = string.Format ("<color=#fae13c>{0}</color>", _curBuyStuffInfo.effectNum);
			PushEvent (string.Format (Tools.GetLang (24), highlightRemain));
		}	else if (_curBuyStuffInfo.type == (int)ShopGoodsType.BoostType) {
			_learnBoostRemainTime += _curBuyStuffInfo.effectNum;
			ShowGetItem (_curBuyStuffInfo.path, "+" + _curBuyStuffInfo.effectNum);
		} else if (_curBuyStuffInfo.type == (int)ShopGoodsType.VehicleType) {
			// The vehicle goes through UpdateVehicleID, which also subtracts the vehicle's in-game
			// price from money.
			UpdateVehicleID (_curBuyStuffInfo.effectNum);
			_purchasedVehicle.Add (_curBuyStuffInfo.effectNum);
			var gameSystemObj = GameObject.Find ("GameSystem");
			if (gameSystemObj) {
				gameSystemObj.GetComponent<GameSystem> ().ShowItemPanel (CareerType.VehicleType, _curBuyStuffInfo.effectNum);
			}
		}else if (_curBuyStuffInfo.type == (int)ShopGoodsType.StockSkillType) {
			LearnedStockSkill ();
			ShowGetItem (_curBuyStuffInfo.path, string.Empty);
		} else if (_curBuyStuffInfo.id == 1) {
			UpdateHealth (_curBuyStuffInfo.effectNum, true);
		} else if (_curBuyStuffInfo.id == 2) {
			UpdateHappiness (_curBuyStuffInfo.effectNum, true);
		} else if (_curBuyStuffInfo.id == 3) {
			UpdateRelate (_curBuyStuffInfo.effectNum, true);
		}

		GameObject canvasObj = GameObject.Find ("Canvas");
		if (canvasObj) {
			Transform noticeTransform = canvasObj.transform.Find ("NOTICE_PANEL");
			if (noticeTransform) {
				noticeTransform.GetComponent<noticePanel> ().ShutDown ();
			}
			if (_shallClosePanelAfterPurchase) {
				Transform careerTransform = canvasObj.transform.Find ("STRING_CAREER_SELECT_PANEL");
				if (careerTransform) {
					careerTransform.GetComponent<careerSelectPanel> ().ShutDown ();
				}
			}
		}

		// Promotion items report the sale to GameSaveTool by item ID.
		if (_curBuyStuffInfo.isPromotion == 1) {
			GameSaveTool.GetInstance ().UpdatePromotionSells (_curBuyStuffInfo.id);
		}

		_curBuyStuffInfo = null;
		SaveGameData ();
		DispatchEvent (22);
	}

	public void GetItemFailed()
	{
		_curBuyStuffInfo = null;
		if (!_isShopPanelOpenning) {
			ResumeGame ();
		}
		GameObject canvasObj = GameObject.Find ("Canvas");
		if (canvasObj) {
			Transform noticeTransform = canvasObj.transform.Find ("NOTICE_PANEL");
			if (noticeTransform) {
				noticeTransform.GetComponent<noticePanel> ().ShutDown ();
			}
		}
	}
	#endregion
	#region Player History
	public void AddPlayerHistory(History history)
	{
		_history.Add (history);
	}

	/// <summary>
	/// Counts history entries for this work, one for each time it was taken plus bankruptcies while
	/// holding it. Two or more means it was done before.
	/// </summary>
	public bool IsDoneThisWord(int workID)
	{
		int count = 0;
		foreach (History h in _history) {
			if (workID == h.thatWorkID) {
				count += 1;
			}
		}
		return count >= 2;
	}
	#endregion
	#region Sign In
	public void ShallShowSignIn()
	{
		if (_isTutorialing) {
			return;
		}
		if (_isShowingSignIn) {
			return;
		}
		// A broken streak resets the count so the next reward starts from the first day. Both
		// Normal and BreakSerial raise the sign-in prompt, and NotEvent only saves.
		switch (Tools.GetCurrentSignDay (_lastSignInTime)) {
		case SignType.NotEvent:
			{
				break;
			}
		case SignType.BreakSerial:
			{
				_signInCount = 0;
				DispatchEvent (25);
				break;
			}
		case SignType.Normal:
			{
				DispatchEvent (25);
				break;
			}
		}
		SaveGameData ();
	}

	public void GetSignInReward(bool withBuff = false)
	{
		_signInCount++;
		_lastSignInTime = Tools.GetCurrentTimeStamp ();
		// The count wraps past the number of sign-in entries. For example, with 7 entries, day 8
		// becomes day 1.
		if (_signInCount > GameSaveTool.GetInstance()._signIdDict.Count) {
			_signInCount = 1;
		}
		SignInCell cell = GameSaveTool.GetInstance ().GetSignInfo (_signInCount);
		List<Tools.SignReward> rewards = Tools.DecodeSignReward (cell.rewardList);
		string showRewardDesc = Tools.GetSignInDesc (rewards);
		foreach (Tools.SignReward reward in rewards) {
			switch ((Tools.SignRewardType)reward.rewardID) {
			case Tools.SignRewardType.Coin:
				{
					int rewardAmount = reward.rewardCount;
					if (withBuff) {
						// The buffed coin reward is truncated, not rounded: 333 * 1.5 = 499.5
						// gives 499.
						rewardAmount = (int)(rewardAmount * 1.5);
					}
					AddMoney (rewardAmount);
					break;
				}
			case Tools.SignRewardType.Double:
				{
					_doubleCardRemainTime += reward.rewardCount;
					break;
				}
			case Tools.SignRewardType.Boost:
				{
					_learnBoostRemainTime += reward.rewardCount;
					break;
				}
			default:
				break;
			}
		}
		ShowGetItem (cell.iconPath, showRewardDesc);
		SaveGameData();
	}
	#endregion
	#region Double & Boost Card
	public void AddDoubleCard(int amount)
	{
		_doubleCardRemainTime += amount;
		ShowGetItem ("shop/card1", "x" + amount);
		SaveGameData ();
	}
	#endregion
	public void AddBoostCard(int amount)
	{
		_learnBoostRemainTime += amount;
		ShowGetItem ("shop/boostCard", "x" + amount);
		SaveGameData ();
	}

	void ShowGetItem(string path, string txtContent)
	{
		var gameObj = GameObject.Find ("GameSystem");
		if (gameObj) {
			gameObj.GetComponent<GameSystem> ().ShowGetItem (path, txtContent);
		}
	}

	#region StockSkill
	public void LearnedStockSkill()
	{
		_isLearnStockSkill = true;
		SaveGameData ();
	}
	#endregion

	#region Income tab
	public bool IsVehicleBuyed(int id)
	{
		bool bRet = false;
		foreach (int item in _purchasedVehicle) {
			if (item == id) {
				bRet = true;
				break;
			}
		}
		return bRet;
	}
	#endregion


	/// <summary>
	/// Lesson tips are shown only when the work ID is also defined in LessonType and the work was
	/// not done before, per IsDoneThisWord.
	/// </summary>
	void CheckNewPartLesson()
	{
		int workID = _curWorkID;
		if(Enum.IsDefined(typeof(LessonType), workID) && !IsDoneThisWord(workID)){
			LessonType t = (LessonType) workID;
			Singleton<LessonTipsManager>.Instance.ShowLessonTips(t);
		}

	}

}
