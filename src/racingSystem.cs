/*
 * Runs one race scene from machine spawn to scene exit, with Update branching on the shared
 * commonVariables._cv_raceStatus. Awake and Start set the lap, checkpoint and voice values;
 * offline, Start spawns every machine locally, while online clients publish a "state" custom
 * property (1 loaded, 2 machines spawned, 3 result shown) that the master client counts before
 * sending sendStart and, later, before ending the race. At the final status, rankCalcOffline fills
 * _ranks and hands them to setPodium, or rankCalcTatk computes _currentRank. exitRaceOnline or
 * forceNextRace then picks the next scene through _loadSceneName.
 */
using System;
using System.Collections;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using KiiCorp.Cloud.Storage;

public class racingSystem : MonoBehaviour
{
		/// <summary>
		/// Spawn points indexed by player slot: offline by loop index, online by the nickname digit
		/// minus one, and indexes 2 to 5 for master-spawned CPU machines.
		/// </summary>
		public GameObject[] _startPositions = new GameObject[8];
		/// <summary>
		/// Counts up in status 0 so that the readiness check runs only once every 0.6 seconds.
		/// </summary>
		private float _searchTimer;
		
		//RACE WORK
		public GameObject _wpBase;
		/// <summary>
		/// Makes the end-of-race steps run once: set in the PLAYING status and cleared in FINALLY,
		/// so each status starts its coroutine a single time.
		/// </summary>
		private bool _endOnce;
		/// <summary>
		/// Player indices for first, second and third place; 9 marks a place not filled yet.
		/// </summary>
		private int[] _ranks = new int[]{9,9,9};
		/// <summary>
		/// Podium transforms for places one to three, in _ranks order.
		/// </summary>
		public Transform[] _wpPos = new Transform[3];
		public PhotonView _photonView;
		/// <summary>
		/// One-based slot parsed from the first character of the nickname.
		/// </summary>
		private int _myNumber;
		private bool _raceStart;
		private bool _machineLoadOnce;
		private ExitGames.Client.Photon.Hashtable _myProperties;
		/// <summary>
		/// Value published as this player's "state" property: 1 after Start online, 2 when
		/// loadMachineOnline finishes, 3 once the podium is shown.
		/// </summary>
		private int _state;
	
		//RESULT
		public UILabel[] _resultPlayerNames;
		/// <summary>
		/// Hidden by rankCalcTatk before the podium base is shown.
		/// </summary>
		public GameObject _resultRanks;
		
		//GP POINT
		private int[] _gpPointNum = {25,15,10,0,0,0};
		
		//FORCE MOVE
		private bool _onlineGotoNext;
		/// <summary>
		/// Grows only while the online result phase waits; past 30 seconds the local exit RPC is
		/// sent.
		/// </summary>
		private float _forceMoveTimer;
		/// <summary>
		/// Limits the result-phase property update and the master's count to once every 0.5
		/// seconds.
		/// </summary>
		private float _resultNextTimer;
		public GameObject _debugObj;
		public UILabel _dbgText;
    
    void Awake()
		{
				// Shared race state is reset first, so the values set below are not overwritten by
				// that reset.
				commonVariables.initVarBeforeRace();
				commonVariables._currentPlace = 1;
		
				commonVariables._fleezeControl = 0;
				
				vanishHex._forceHexEffect = false;
				
				myAnimControl._setWpPose = false;
		
				if(PhotonNetwork.offlineMode)
				{
						// Only an offline grand prix with more than one race reads laps from the
						// GP table; otherwise _maxLap keeps what initVarBeforeRace left.
						if(commonVariables._raceMode == 2 && commonVariables._maxRaceCount > 1)
						{
								// Each race takes two characters of the lap string; for example,
								// race progress 1 reads Substring(2,2), the third and fourth
								// characters.
								commonVariables._maxLap = int.Parse(singleData._gpData[commonVariables._singleSelectLv-1,commonVariables._singleSelectNum-1,3].Substring(2*commonVariables._raceCurrentProgress,2));
						}
				}
				else
				{
						// Online, the lap count comes from column 2 of the course table row for
						// the course at the current progress.
						commonVariables._maxLap = int.Parse(singleData._courseData[commonVariables._courseNumbers[commonVariables._raceCurrentProgress],2]);
				}

				// Range(0,1000) returns 0 to 999, so the test below passes for 20 of 1000 values,
				// a 2% chance, unless _keepSecret is set.
				int _pVoice = UnityEngine.Random.Range(0,1000);
				
				if(config._alwaysSpVoice || (!config._keepSecret && _pVoice < 20))
				{
						commonVariables._spVoiceFlag = true;
				}
				else
				{
						commonVariables._spVoiceFlag = false;
				}
		}
		
		void Start ()
		{
				if(config._usingDebug)
				{
						_debugObj.SetActive(true);
				}
						
				// Column 1 of the course table is the checkpoint count; rankCalcOffline scans
				// checkpoint times from this index down.
				commonVariables._maxChkPoints = int.Parse(singleData._courseData[commonVariables._currentCourseNumber,1]);
				
				if(!PhotonNetwork.offlineMode)
				{
						// Online, the rank starts at the racer count and is replaced once
						// rankCalcOffline finds this player in the top three.
						commonVariables._currentRank = commonVariables._currentRacingPlayerNumbers;
				}
				
				_searchTimer = 0.0f;
				
				if(PhotonNetwork.offlineMode)
				{
						StartCoroutine(loadMachines());
				}
				else
				{
						// The nickname's first character is a slot digit; a nickname starting with
						// "3" gives slot 3 and start position index 2.
						_myNumber = int.Parse(PhotonNetwork.player.NickName.Substring(0,1));
						_raceStart = false;
						_machineLoadOnce = false;
						
						// Published in Update's status 0 so other clients count this player as
						// loaded.
						_state = 1;
				}
				
				SoundManager.Instance.PlayBGM(commonVariables._currentCourseNumber);
				
				SteamAchievements.UnlockAchievement("ACHIEVEMENT_01");
		}
  
		IEnumerator loadMachines()
		{
				// Slot 0 is the local player's machine; its name gets a "0" prefix so that
				// setPodium's Substring(1) recovers the network name.
				for(int j = 0;j < commonVariables._currentRacingPlayerNumbers;j++)
				{
						GameObject _loadObj;
						if(j == 0)
						{
								_loadObj = Instantiate(Resources.Load("Player3"),_startPositions[j].transform.position,_startPositions[j].transform.rotation) as GameObject;
								machineInitialize _mi = _loadObj.GetComponent<machineInitialize>();
								_mi._isMine = true;
								_mi.initMachine();
								_loadObj.name = "0" + playerParameter._networkName;
						}
						else
						{
								_loadObj = Instantiate(Resources.Load("Player3"),_startPositions[j].transform.position,_startPositions[j].transform.rotation) as GameObject;
								machineInitialize _mi = _loadObj.GetComponent<machineInitialize>();
								_mi.initMachine();
						}
	
						// Spawns are spread 0.1 seconds apart; status 0 waits until the count of
						// "Player" tagged objects reaches the racer count.
						yield return new WaitForSeconds(0.1f);
				}
		}
		
		IEnumerator loadMachineOnline()
		{
				// Each client spawns its own machine through Photon at the start position of its
				// nickname slot.
				GameObject _loadObj = PhotonNetwork.Instantiate("Player3",_startPositions[_myNumber-1].transform.position,_startPositions[_myNumber-1].transform.rotation,0);
				machineInitialize _mi = _loadObj.GetComponent<machineInitialize>();
				_mi._isMine = true;
				_mi.initMachine();
						
				yield return new WaitForSeconds(0.1f);

				// Only the master client spawns CPU machines, as scene objects, so each CPU
				// machine is created once for the room.
				if(PhotonNetwork.isMasterClient)
				{
						GameObject _cpuObj = null;
						
						// Slots 2 to 5 are CPU candidates; an empty _cpuUsing entry leaves its
						// slot without a machine.
						for(int a = 2;a < 6;a++)
						{
								if(commonVariables._cpuUsing[a] != string.Empty)
								{
										// Characters 3 and 4 of the CPU entry are parsed as an
										// integer and passed to the machine as _onlineAIrnd.
										int _tmpRnd = int.Parse(commonVariables._cpuUsing[a].Substring(3,2));
				
										_cpuObj = PhotonNetwork.InstantiateSceneObject("Player3",_startPositions[a].transform.position,_startPositions[a].transform.rotation,0,null);
										_mi = _cpuObj.GetComponent<machineInitialize>();
										_mi._onlineAInum = a;
										_mi._onlineAIrnd = _tmpRnd;
								}
				
								yield return null;
								
								// Waits two seconds after each slot, filled or not, so the master
								// needs at least eight seconds for this loop.
								yield return new WaitForSeconds(2.0f);
						}
				}

				yield return new WaitForSeconds(2.0f);

				// Waits until no freeze count remains before reporting state 2; the master waits
				// for state 2 from every racer before it sends sendStart.
				while(commonVariables._fleezeControl > 0)
				{
						yield return null;
				}
		
				commonVariables._fleezeControl = 0;
	
				_state = 2;
		}

    // Update is called once per frame
    void Update ()
    {
				if(config._usingDebug && commonVariables._cv_raceStatus != (int)tmpRaceStatus.FINALLY)
				{
						_dbgText.text = "Status: " + commonVariables._cv_raceStatus + " F.C: " + commonVariables._fleezeControl + "  NoP: " + GameObject.FindGameObjectsWithTag("Player").Length +  "  My name: " + PhotonNetwork.player.NickName
										 + "\nP1t: " + commonVariables._timePlayer[0,0] + " P2t: " + commonVariables._timePlayer[1,0]; 
				}
				
				switch(commonVariables._cv_raceStatus)
				{
						case 0:
								//オフラインスタート待ち
								//オンラインマシンロード待ち
								
								_searchTimer += Time.deltaTime;
			
								// Every 0.6 seconds, offline play checks machine counts and online
								// play counts readiness and republishes _state.
								if(_searchTimer > 0.6f)
								{
										_searchTimer = 0.0f;

										//オフラインモード用
										if(PhotonNetwork.offlineMode)
										{
												int _currentNoP = GameObject.FindGameObjectsWithTag("Player").Length;
		
												// Offline start requires every spawned machine to be
												// present and the freeze count to be back at zero.
												if((commonVariables._currentRacingPlayerNumbers == _currentNoP) && commonVariables._fleezeControl == 0)
												{
														commonVariables._cv_raceStatus = 1;
												}
										}
										//オンラインモード用
										else
										{
												int _loadCount = 0;
												int _completeStateCount = 0;
												int _racerCount = 0;
											
												// Counts only non-observer players; the casts
												// require every player to have bool "obs" and int
												// "state" properties set.
												for(int i = 0;i < PhotonNetwork.room.PlayerCount;i++)
												{
														ExitGames.Client.Photon.Hashtable _aryCustomProperties = PhotonNetwork.playerList[i].CustomProperties;

														//観戦モード中のプレイヤーは無視
														if(!(bool)_aryCustomProperties["obs"])
														{
																_racerCount++;
																// State 1 counts as loaded; state 2 counts as both
																// loaded and spawned.
																if((int)_aryCustomProperties["state"] == 1)
																{
																		_loadCount++;
																}
																else if((int)_aryCustomProperties["state"] == 2)
																{
																		_completeStateCount++;
																		_loadCount++;
																}
														}
												}
											
												// The master repeats sendStart every 0.6 seconds
												// until all racers reach state 2; the RPC to All
												// also sets its own status to 1, which ends this
												// polling.
												if(_completeStateCount >= _racerCount && PhotonNetwork.isMasterClient)
												{
														_photonView.RPC("sendStart",PhotonTargets.All);
														Debug.Log("#MACHINE LORDED");
												}
											
												// _machineLoadOnce keeps the spawn coroutine from
												// starting again on later ticks.
												if(_loadCount >= _racerCount && !_machineLoadOnce)
												{
														 _machineLoadOnce = true;
														Debug.Log("#RACE SCENE LORDED");
														StartCoroutine(loadMachineOnline());
												}
												
												_myProperties = PhotonNetwork.player.CustomProperties;
												_myProperties["state"] = _state;
												// Publishes _state to the room so the master's count
												// above sees this client's progress.
												PhotonNetwork.player.SetCustomProperties(_myProperties);
										}
								}									
								break;
						case 1:
								//レース実行待ち
								break;
						case (int)tmpRaceStatus.START:
								//レース中
								
								if(commonVariables._raceMode == 3)
								{
										// In mode 3 only, the running time adds up each frame;
										// rankCalcTatk uses it as the result.
										commonVariables._tatkTime += Time.deltaTime;
								}

								break;   
						case (int)tmpRaceStatus.PLAYING:
								//ゴール処理とか。
								if(!_endOnce)
								{
										_endOnce = true;
										// Started by name, so it can only be stopped by the same
										// string.
										StartCoroutine("raceEndProcess");
								}
								break;
						case (int)tmpRaceStatus.FINALLY:
								//result
								//順位計算＆wp表彰
								if(_endOnce)
								{
										_endOnce = false;
										// Progress is increased before ranking, so scene selection
										// in exitRaceOnline and forceNextRace compares the
										// already-advanced count.
										commonVariables._raceCurrentProgress++;
								
										if(commonVariables._isOnline)
										{
												StartCoroutine("rankCalcOffline");
										}
										else
										{
												if(commonVariables._raceMode == 3)
												{
														StartCoroutine(rankCalcTatk());
												}
												else
												{
														StartCoroutine("rankCalcOffline");
												}
										}
								}
			
								// Online, the result handshake starts only after the podium
								// coroutine sets _completeWpLoad.
								if(commonVariables._isOnline && commonVariables._completeWpLoad)
								{
										_state = 3;
								
										_resultNextTimer += Time.deltaTime;
					
										if(_resultNextTimer > 0.5f)
										{
												_myProperties = PhotonNetwork.player.CustomProperties;
												_myProperties["state"] = _state;
												PhotonNetwork.player.SetCustomProperties(_myProperties);
												
												//マスタークライアントは全員のステートを監視
												if(PhotonNetwork.isMasterClient && !_onlineGotoNext)
												{
														int _resultCount = 0;
		
														for(int i = 0;i < PhotonNetwork.room.PlayerCount;i++)
														{
																ExitGames.Client.Photon.Hashtable _aryCustomProperties = PhotonNetwork.playerList[i].CustomProperties;
		
																// Counts every room player in state 3, observers
																// included, unlike the status 0 count.
																if((int)_aryCustomProperties["state"] == 3)
																{
																		_resultCount++;
																}
														}
														
														//リザルトのステートが揃ったら
														if(_resultCount >= PhotonNetwork.room.PlayerCount)
														{
																_onlineGotoNext = true;
																StartCoroutine(exitRaceDelay());
																Debug.Log("#EXIT RACE DELAY START");
														}
												}
												
												_resultNextTimer = 0.0f;
										}
										
										//30秒経たずして揃わなかったら強制的にレースを終わらせて、設定も保存して終了。
										_forceMoveTimer += Time.deltaTime;
										
										if(_forceMoveTimer > 30.0f)
										{
												// Sent only to the local player, so each client that
												// waits past 30 seconds leaves on its own; the test
												// stays true on later frames.
												_photonView.RPC("exitRaceOnline",PhotonNetwork.player);
										}
								}
								break;
				}
    }
  
  
  IEnumerator raceEndProcess()
  {
			racingUI._mesNumber = 2;
			// WaitForSeconds uses scaled time, so 0.3 seconds at timeScale 0.2 last 1.5 real
			// seconds before normal speed returns.
			Time.timeScale = 0.2f;
			yield return new WaitForSeconds(0.3f);
			Time.timeScale = 1f;
  }
  
  IEnumerator rankCalcOffline()
	{
			// Highest checkpoint index with a recorded time for each player who did not finish; 0
			// if none.
			int[] _maxRunningPos = new int[6];
			float _n1time = 999999.0f;
			float _n2time = 999999.0f;
			float _n3time = 999999.0f;
			// Progress scores for second and third; a finisher gets 99, which a checkpoint index
			// cannot reach while the checkpoint count stays below 99.
			int _n2point = 0;
			int _n3point = 0;
			
			yield return new WaitForSeconds(2.0f);
			
			//クリアタイムで順位を決める。
			for(int i = 0;i < 6;i++)
			{
					// Finish times are in column 0; a positive time means the player finished, and
					// each one is inserted into the three places by comparing it with the current
					// times.
					if(commonVariables._timePlayer[i,0] > 0)
					{
							//1位
							if(_n1time > commonVariables._timePlayer[i,0])
							{
									// A new best time pushes the old first and second down one
									// place; for example, finishes of 50 then 45 leave _ranks[0]
									// at the 45 player and _ranks[1] at the 50 player.
									_n3time = _n2time;
									_ranks[2] = _ranks[1];
									_n3point = _n2point;
							
									_n2time = _n1time;
									_ranks[1] = _ranks[0];
									// The pushed-down entry gets the finisher score only when a
									// real player moved into second, not the empty marker 9.
									if(_ranks[1] != 9) _n2point = 99;
							
									_ranks[0] = i;
									_n1time = commonVariables._timePlayer[i,0];
									Debug.Log("#1");
							//2位
							}
							else if(_n2time > commonVariables._timePlayer[i,0])
							{
									_n3time = _n2time;
									_ranks[2] = _ranks[1];
									_n3point = _n2point;
							
									_ranks[1] = i;
									_n2time = commonVariables._timePlayer[i,0];
									_n2point = 99;
									Debug.Log("#2");
							}
							//3位
							else if(_n3time > commonVariables._timePlayer[i,0])
							{
									_ranks[2] = i;
									_n3time = commonVariables._timePlayer[i,0];
									_n3point = 99;
							}	
					}
					yield return null;
			}
			
			//ゴールしなかった人の走行位置を計算
			for(int j = 0;j < 6;j++)
			{
					//走行状況計算
					if(commonVariables._timePlayer[j,0] == 0.0f)
					{
							// Scans checkpoint columns from the last to the first and keeps the
							// first index with a time, which is the furthest checkpoint reached.
							for(int l = commonVariables._maxChkPoints;l > 0;l--)
							{
									Debug.Log(commonVariables._timePlayer[j,l] + "_" + j + "_" + l);
							
									if(commonVariables._timePlayer[j,l] != 0.0f)
									{
											_maxRunningPos[j] = l;
											Debug.Log("# pos_" + l + " pNum_" + j + " lap_" + commonVariables._lapPlayer[j]);
											break;
									}
							}
							
							// Non-finishers can fill second or third only, and only when not
							// already placed.
							if(_ranks[0] != j && _ranks[1] != j)
							{
									//2位が未定の人を暫定2位に持ってくる
									if((_ranks[1] == 9) && (_n2point <= _maxRunningPos[j]))
									{
											Debug.Log("rank calc 2 #1: " + j + " d:" + commonVariables._endDistance[j]);
											_n2point = _maxRunningPos[j];
											_ranks[1] = j;
									}
									//２位よりpが大きい
									else if((commonVariables._lapPlayer[j] == commonVariables._lapPlayer[_ranks[1]]) && (_n2point <= _maxRunningPos[j]))
									{
											Debug.Log("rank calc 2 #2: " + j + " d:" + commonVariables._endDistance[j]);
											if(_n2point == _maxRunningPos[j])
											{
													//pがいっしょだったら、２位以降到着距離でHitObjTriとの位置関係をチェックして、距離の短い位置を入れる
													if(commonVariables._endDistance[_ranks[1]] > commonVariables._endDistance[j])
													{
															Debug.Log("２位を３位にして格納");
															_n3point = _n2point;
															_n2point = _maxRunningPos[j];
															_ranks[2] = _ranks[1];
															_ranks[1] = j;
													}
													else
													{
															Debug.Log("３位に格納");
															_n3point = _maxRunningPos[j];
															_ranks[2] = j;
													}													
											}
											else
											{
													Debug.Log("そもそもchkptの到達で負けている");
													_n3point = _n2point;
													_n2point = _maxRunningPos[j];
													_ranks[2] = _ranks[1];
													_ranks[1] = j;
											}
									}
									//さらに走行距離がLAPで上回ってたら
									else if(commonVariables._lapPlayer[j] > commonVariables._lapPlayer[_ranks[1]])
									{
											Debug.Log("rank calc 2 #3: " + j);
											_n3point = _n2point;
											_n2point = _maxRunningPos[j];
											_ranks[2] = _ranks[1];
											_ranks[1] = j;
									}
									//3位未計算で
									else if(_ranks[2] == 9 && (_n3point <= _maxRunningPos[j]))
									{
											Debug.Log("rank calc 3 #1: " + j + " d:" + commonVariables._endDistance[j]);
											_n3point = _maxRunningPos[j];
											_ranks[2] = j;
									}
									//pが大きい
									else if((commonVariables._lapPlayer[j] == commonVariables._lapPlayer[_ranks[2]]) && (_n3point <= _maxRunningPos[j]))
									{
											Debug.Log("rank calc 3 #2: " + j + " d:" + commonVariables._endDistance[j]);
											if(_n3point == _maxRunningPos[j])
											{
													//pがいっしょだったら、３位以降で短い距離の物を入れる
													if(commonVariables._endDistance[_ranks[2]] > commonVariables._endDistance[j])
													{
															Debug.Log("到達距離で負けているので入れ替え");
															_n3point = _maxRunningPos[j];
															_ranks[2] = j;
													}
											}
											else
											{
													Debug.Log("そもそもchkptの到達で負けている");
													_n3point = _maxRunningPos[j];
													_ranks[2] = j;
											}
									}
									//さらに走行距離がLAPで上回ってたら
									else if(commonVariables._lapPlayer[j] > commonVariables._lapPlayer[_ranks[2]])
									{
											Debug.Log("rank calc 3 #3: " + j);
											_n3point = _maxRunningPos[j];
											_ranks[2] = j;
									}
							}
					}
					yield return null;
			}

			yield return null;
			
			//記録用にplayer番号から順位を割り出し
			if(!PhotonNetwork.offlineMode)
			{
					// Online, the nickname slot minus one is the index used in _ranks; the place
					// is stored zero-based, and a player outside the top three keeps the rank set
					// in Start.
					int _myNum = int.Parse(PhotonNetwork.player.NickName.Substring(0,1)) - 1;

					for(int i = 0;i < 3;i++)
					{
							if(_myNum == _ranks[i])
							{
									commonVariables._currentRank = i;
									break;
							}
					}
			}
			
			//一応ここでGPポイント加算しとく
			commonVariables._playerGpPoints[_ranks[0]] += _gpPointNum[0];
			// Adds 25 and 15 GP points to the first two places; retryOfflineGp subtracts the same
			// amounts.
			commonVariables._playerGpPoints[_ranks[1]] += _gpPointNum[1];

			// Third place gets 10 points under this length check; the debug label lists two or
			// three places to match.
			if(commonVariables._playerGpPoints.Length >= _ranks[2])
			{
					commonVariables._playerGpPoints[_ranks[2]] += _gpPointNum[2];
					_dbgText.text = "r1: " + _ranks[0] + "(" + commonVariables._playerGpPoints[_ranks[0]] + ")" +
											 "  r2: " + _ranks[1] + "(" + commonVariables._playerGpPoints[_ranks[1]] + ")" +
											 "  r3: " + _ranks[2] + "(" + commonVariables._playerGpPoints[_ranks[2]] + ")";
			}
			else
			{
					_dbgText.text = "r1: " + _ranks[0] + "(" + commonVariables._playerGpPoints[_ranks[0]] + ")" +
											 "  r2: " + _ranks[1] + "(" + commonVariables._playerGpPoints[_ranks[1]] + ")";
			}
			
			Debug.Log(commonVariables._currentRank);
			Debug.Log("r1: " + _ranks[0] + "  r2: " + _ranks[1] + "  r3: " + _ranks[2]);

			// Started by name after the ranks and points are final, since setPodium reads _ranks.
			StartCoroutine("setPodium");
			
			yield return null;
	}
  
  IEnumerator setPodium()
  {
			yield return new WaitForSeconds(1.0f);
		
			// Set one second before the camera is turned off and the machines are moved.
			myAnimControl._setWpPose = true;
		
			yield return new WaitForSeconds(1.0f);
			
			//実際にリストに上がったプレイヤーデータ
			machineInitialize[] _init3 = new machineInitialize[3];
		
			//カメラの挙動が定まらないので一旦カメラ切る
			Camera.main.gameObject.SetActive(false);
		
			//ランキング外のプレイヤーオブジェクトを表示しないように
			for(int i = 0;i < 6;i++)
			{
					// Players outside the three places are hidden; offline, slot 0 is the local
					// machine held in _myPlayer, not in _otherPlayers.
					if(_ranks[0] != i && _ranks[1] != i && _ranks[2] != i)
					{
							if(PhotonNetwork.offlineMode)
							{
									if(i == 0)
									{
											commonVariables._myPlayer.SetActive(false);
									}
									else
									{
											if(commonVariables._otherPlayers[i] != null)
											{
													commonVariables._otherPlayers[i].SetActive(false);
											}
									}
							}
							else
							{
									if(commonVariables._otherPlayers[i] != null)
									{
											commonVariables._otherPlayers[i].SetActive(false);	
											Debug.Log("SetActive: false "+ i + "_" + commonVariables._otherPlayers[i].name);
									}
							}
					}
			}
			
			//オフラインの計算してない奴のために。
			if(PhotonNetwork.offlineMode)
			{
					// Offline, 99 is the rank for a local player off the podium; the loop below
					// replaces it with 0, 1 or 2 when slot 0 places.
					commonVariables._currentRank = 99;
			}

			//表彰台に上がったマシン（３位まで）の挙動を抹殺し、wpの位置まで移動させる
			for(int i = 0;i < 3;i++)
			{
					if(PhotonNetwork.offlineMode)
					{
							if(_ranks[i] == 0)
							{
									commonVariables._myPlayer.transform.position = _wpPos[i].position;
									commonVariables._myPlayer.transform.rotation = _wpPos[i].rotation;
									// The rigidbody is made kinematic so physics no longer moves
									// the machine off its podium spot.
									commonVariables._myPlayer.GetComponent<Rigidbody>().isKinematic = true;
									commonVariables._currentRank = i;

									_resultPlayerNames[i].text = commonVariables._myPlayer.name.Substring(1);
									 _init3[i] = commonVariables._myPlayer.GetComponent<machineInitialize>();
							}
							else if(_ranks[i] != 9 && commonVariables._otherPlayers[_ranks[i]] != null)
							{
									// Other machines become kinematic one frame before they are
									// moved onto the podium.
									commonVariables._otherPlayers[_ranks[i]].GetComponent<Rigidbody>().isKinematic = true;
									
									yield return null;
									
									commonVariables._otherPlayers[_ranks[i]].transform.position = _wpPos[i].position;
									commonVariables._otherPlayers[_ranks[i]].transform.rotation = _wpPos[i].rotation;
									
									_resultPlayerNames[i].text = commonVariables._otherPlayers[_ranks[i]].name.Substring(1);
									_init3[i] = commonVariables._otherPlayers[_ranks[i]].GetComponent<machineInitialize>();
							}
					}
					else
					{
							if(_ranks[i] != 9 && commonVariables._otherPlayers[_ranks[i]] != null)
							{
									// Online, removing PhotonTransformView stops the network
									// transform sync from moving the machine after it is placed.
									Destroy(commonVariables._otherPlayers[_ranks[i]].GetComponent<PhotonTransformView>());
									commonVariables._otherPlayers[_ranks[i]].GetComponent<Rigidbody>().isKinematic = true;
									
									yield return null;
									
									commonVariables._otherPlayers[_ranks[i]].transform.position = _wpPos[i].position;
									commonVariables._otherPlayers[_ranks[i]].transform.rotation = _wpPos[i].rotation;
									
									_resultPlayerNames[i].text = commonVariables._otherPlayers[_ranks[i]].name.Substring(1);
									_init3[i] = commonVariables._otherPlayers[_ranks[i]].GetComponent<machineInitialize>();
							}
					}						
					
					yield return null;
			}
			
			//WP出現
			yield return new WaitForSeconds(1.0f);			
			_wpBase.SetActive(true);
			
			yield return new WaitForSeconds(2.0f);

			//表彰台に上がったマシンの再構築
			for(int i = 0;i < 3;i++)
			{
					if(_init3[i] != null)
					{
							// Each podium machine rebuilds its body and both weapon sides, one
							// frame apart, only for places that were filled.
							_init3[i]._buildMachine._rebuildSw = true;
							yield return null;
									
							_init3[i]._buildWepL._rebuildSw = true;
							yield return null;
							_init3[i]._buildWepR._rebuildSw = true;
							yield return null;
					}
			}
			
			yield return new WaitForSeconds(3.0f);
			
			// Lets Update start the online result handshake.
			commonVariables._completeWpLoad = true;
		
			// Rank 0 plays voice 18, ranks 1 and 2 voice 17, and any other rank, including 99,
			// voice 16.
			if(commonVariables._currentRank == 0)
			{
					SoundManager.Instance.PlayVoice(config._voiceType,18);
			}
			else if(commonVariables._currentRank == 1 || commonVariables._currentRank == 2)
			{
					SoundManager.Instance.PlayVoice(config._voiceType,17);
			}
			else
			{
					SoundManager.Instance.PlayVoice(config._voiceType,16);
			}
  }
  
  IEnumerator rankCalcTatk()
  {
			yield return new WaitForSeconds(1.0f);
		
			myAnimControl._setWpPose = true;
		
			yield return new WaitForSeconds(1.0f);
	
		//カメラの挙動が定まらないので一旦カメラ切る
		Camera.main.enabled = false;
		
		//ランキング外のプレイヤーオブジェクトを破壊
		for(int i = 0;i < 6;i++)
		{
				// Every other machine is destroyed, one per frame, leaving only the local machine,
				// which is moved to the first podium spot.
				if(commonVariables._otherPlayers[i] != null && commonVariables._otherPlayers[i] != commonVariables._myPlayer)
				{
						Destroy(commonVariables._otherPlayers[i]);
						yield return null;
				}
		}

		commonVariables._myPlayer.transform.position = _wpPos[0].position;
		commonVariables._myPlayer.transform.rotation = _wpPos[0].rotation;
	
	  // Online saving runs unless trial mode is on or saving is off; otherwise the five-entry
	  // local table is used.
	  if(!config._trialMode && config._isGameSaving)
	  {
			KiiBucket bucket = Kii.Bucket("course" + commonVariables._currentCourseNumber);
			
			string _name = playerParameter._networkName;
			string _steamID = playerParameter._steamID;
			yield return null;
			KiiClause clause = KiiClause.Equals("name",_name);
			bool _saveChk = false;
			bool chk = false;
			
			// Query
		
			KiiQuery query = new KiiQuery(clause);
			// The query callback sets _saveChk when done, and the coroutine polls it below; chk
			// becomes true when any record with this name exists or when the query fails.
			bucket.Query(query,delegate(KiiQueryResult<KiiObject> result, Exception e) {
					if ( e != null ) {
						Debug.Log("Rank update error\n" + e.ToString());
						chk = true;
						_saveChk = true;
						return;
					}
					
					foreach ( KiiObject obj in result )
				  {
					 // An existing record is overwritten only when its stored time is greater than
					 // this run's time.
					 if(obj.GetDouble("time") > commonVariables._tatkTime)
					 {
							 obj["time"] = commonVariables._tatkTime;
							 obj["date"] = long.Parse(commonVariables._serverTime);
							 obj["sid"] = _steamID;
										
							 obj.Save();
					 }
					 
					 chk = true;
				  }
				
				_saveChk = true;
						
				return;
				
			});
			
			yield return null;
			
			//result
			while(!_saveChk)
			{
					yield return null;
			}
			_saveChk = false;
			
			// A new record is created only when no record with this name was found and the query
			// did not fail.
			if(!chk)
			{
					KiiBucket bucket2 = Kii.Bucket("course" + commonVariables._currentCourseNumber);
					KiiObject obj = bucket2.NewKiiObject();
					obj["time"] = commonVariables._tatkTime;
					obj["name"] = _name;
					obj["date"] = long.Parse(commonVariables._serverTime);
					obj["sid"] = _steamID;
				
					obj.Save();
					
					_saveChk = true;
			}
			else
			{
					_saveChk = true;
			}
			
			yield return null;
			
			//result
			while(!_saveChk)
			{
					yield return null;
			}
			_saveChk = false;
			
			yield return new WaitForSeconds(1.0f);
			
			KiiBucket bucket3 = Kii.Bucket("course" + commonVariables._currentCourseNumber);
			
			// Subtracts 2592000000 from the parsed server time; the count below only includes
			// records with a later date.
			long _monthAgo = long.Parse(commonVariables._serverTime) - 2592000000;
			Debug.Log(_monthAgo);
			clause = KiiClause.And(KiiClause.LessThanOrEqual("time", (double)commonVariables._tatkTime),KiiClause.GreaterThan("date", _monthAgo));
			
			query = new KiiQuery(clause);

			int rank = 0;
			
			// The rank is the number of records within that window whose time is at most this
			// run's time; the new or updated record is included once saved.
			bucket3.Count(query, delegate(KiiBucket b1, KiiQuery q1, int count, Exception e) {
					if ( e != null )
					{
							Debug.Log("Rank count error");
							rank = 999999;
							_saveChk = true;
							return;
					}
					rank = count;
					_saveChk = true;
			});
					

			yield return new WaitForSeconds(1.0f);
			while(!_saveChk)
			{
					yield return null;
			}

			// A count of 0 is shown as rank 1; a count error gives 999999.
			if(rank == 0)
			{
					rank = 1;
			}
			commonVariables._currentRank = rank;
			
	  }
	  else
	  {
			// Starts at 5 and drops by one for each stored time greater than this run's time,
			// giving the insert index 0 to 5; 5 means no place in the table.
			int _rank = 5;
			
			for(int i = 0;i < 5;i++)
			{
					float _tmpTime = float.Parse(commonVariables._offlineTatkData[i,1]);
				
					// For example, stored times 40, 45, 50, 55 and 60 and a run of 48 beat three
					// entries, so _rank is 2 and _currentRank becomes 3.
					if(commonVariables._tatkTime < _tmpTime)
					{
							_rank--;
					}
			}
			
			commonVariables._currentRank = _rank + 1;
			
			yield return null;
			
			//トライアルの結果を保存
			if(_rank < 4)
			{
					// Moves entries from index _rank through 3 down one place, dropping the last
					// entry, then writes this run at _rank; this keeps the table ordered only when
					// it was already ordered.
					for(int i = 3;i >= _rank;i--)
					{
							commonVariables._offlineTatkData[i+1,0] = commonVariables._offlineTatkData[i,0];
							commonVariables._offlineTatkData[i+1,1] = commonVariables._offlineTatkData[i,1];
					}
					
					commonVariables._offlineTatkData[_rank,0] = commonVariables._offlineTatkPlayerName;
					commonVariables._offlineTatkData[_rank,1] = commonVariables._tatkTime.ToString("f2");
				
					for(int i = 1;i <= 5;i++)
					{
							// PlayerPrefs keys use one-based positions 1 to 5 under the selected
							// table number.
							PlayerPrefs.SetString("otak_name_" + commonVariables._offlineTatkSelectNum + "_" + i,commonVariables._offlineTatkData[i-1,0]);
							PlayerPrefs.SetFloat("otak_time_" + commonVariables._offlineTatkSelectNum + "_" + i,float.Parse(commonVariables._offlineTatkData[i-1,1]));
					}
			}
			else if(_rank == 4)
			{
					commonVariables._offlineTatkData[_rank,0] = commonVariables._offlineTatkPlayerName;
					commonVariables._offlineTatkData[_rank,1] = commonVariables._tatkTime.ToString("f2");
				
					for(int i = 1;i <= 5;i++)
					{
							PlayerPrefs.SetString("otak_name_" + commonVariables._offlineTatkSelectNum + "_" + i,commonVariables._offlineTatkData[i-1,0]);
							PlayerPrefs.SetFloat("otak_time_" + commonVariables._offlineTatkSelectNum + "_" + i,float.Parse(commonVariables._offlineTatkData[i-1,1]));
					}
			}
	  }
	  
	  _resultRanks.SetActive(false);
	  
	  yield return new WaitForSeconds(1.0f);			
	  _wpBase.SetActive(true);
			
	  // Lets Update start the online result handshake.
	  commonVariables._completeWpLoad = true;
		
		SoundManager.Instance.PlayVoice(config._voiceType,16);
  }
  
	//for force exit
	IEnumerator exitRaceDelay()
	{
			// Waits nine seconds after every player reached state 3, then sends all clients to the
			// next scene together.
			yield return new WaitForSeconds(9.0f);
		
			_photonView.RPC("exitRaceOnline",PhotonTargets.All);
	}
	
	IEnumerator forceExitRace()
	{
			yield return null;
		
			forceNextRace();
	}
	
	void forceNextRace()
	{
			// Resets shared race state before the scene choice below, which still reads
			// _maxRaceCount, _raceCurrentProgress and _courseNumbers.
			commonVariables.initVarAfterRace();
			
			//マルチレースだったら
			if(commonVariables._maxRaceCount == 1)
			{
					commonVariables._loadSceneName = "omLobby";
					commonVariables._currentPlace = 0;
			}
			//もしくはGP最終レースだったら
			else if(commonVariables._maxRaceCount == commonVariables._raceCurrentProgress)
			{
					commonVariables._loadSceneName = "gpResult";
			}
			//次のGPレースに
			else
			{
					commonVariables._currentCourseNumber = commonVariables._courseNumbers[commonVariables._raceCurrentProgress];
					// The scene name is "raceC0" plus the course number; course 4 gives "raceC04".
					commonVariables._loadSceneName = "raceC0" + commonVariables._currentCourseNumber;
			}
				
			// Goes through the "loading" scene, with the target stored in _loadSceneName.
			SceneManager.LoadScene("loading");
	}

	public void retryOfflineGp()
	{
			// Only removes points in a multi-race event after ranking has run, undoing the 25, 15
			// and 10 added by rankCalcOffline for the same _ranks.
			if(commonVariables._maxRaceCount != 1 && commonVariables._cv_raceStatus == (int)tmpRaceStatus.FINALLY)
			{
					commonVariables._playerGpPoints[_ranks[0]] -= _gpPointNum[0];
					commonVariables._playerGpPoints[_ranks[1]] -= _gpPointNum[1];
					commonVariables._playerGpPoints[_ranks[2]] -= _gpPointNum[2];
			}
	}
	
	void OnPhotonPlayerDisconnected(PhotonPlayer player)
	{
			//観戦モード中は無視
			if(!(bool)player.CustomProperties["obs"])
			{
					Debug.Log("Left Racing Player: " + player.NickName.Substring(1));
			}
	}
  
  void OnDisconnectedFromPhoton()
	{
			Debug.Log("OnDisconnectedFromPhoton");
			networkErrorProcess();
	}
  
  void networkErrorProcess()
  {		
			// Sets error number 1, resets race state and sends the player back to the lobby
			// through the loading scene.
			commonVariables._errNumber = 1;
				
			commonVariables.initVarAfterRace();
			commonVariables._loadSceneName = "omLobby";
			commonVariables._currentPlace = 0;
			SceneManager.LoadScene("loading");
  }
	
	void OnApplicationQuit()
	{
			forcefeedbackManage.stopVibration();
	}
	
	//RPC
	[PunRPC]
	public void sendStart()
	{
			// Status 1 waits for the race start; Update's status 0 polling stops once this is set.
			commonVariables._cv_raceStatus = 1;
	}
	
	[PunRPC]
	public void exitRaceOnline()
	{
			// Follows the same scene choice as forceNextRace, adding a Steam achievement after a
			// single race and saving player data before loading.
			commonVariables.initVarAfterRace();

			//マルチレースだったら
			if(commonVariables._maxRaceCount == 1)
			{
					commonVariables._loadSceneName = "omLobby";
					commonVariables._currentPlace = 0;

					SteamAchievements.UnlockAchievement("ACHIEVEMENT_02");
			}
			//もしくはGP最終レースだったら
			else if(commonVariables._maxRaceCount == commonVariables._raceCurrentProgress)
			{
					commonVariables._loadSceneName = "gpResult";
			}
			//次のGPレースに
			else
			{
					commonVariables._currentCourseNumber = commonVariables._courseNumbers[commonVariables._raceCurrentProgress];
					commonVariables._loadSceneName = "raceC0" + commonVariables._currentCourseNumber;
			}

			playerParameter.saveAcvData();
				
			SceneManager.LoadScene("loading");
	}
}
