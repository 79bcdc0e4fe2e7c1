/*
 * Runs a timed quiz panel. Each round shows the characters of an idiom with its blank position
 * hidden, and the player picks one of the answer buttons. InitAfterShow clears any leftover
 * elapsed time, then InitPanel picks between the out-of-attempts view and the not-started view.
 * StartXiuLianEvent starts a run through RefreshPanel(true), which loads the question data and
 * starts a countdown that saves elapsed time on every tick. A right answer chains delayed
 * animation steps that move CurrentIndex on and either load the next question or finish with a
 * level increase and a possible reward. A wrong answer stops the timer and opens an explanation
 * screen. The shared counters live on the activity object, and animations are queued in named
 * TaskQueueManager groups that are stopped on re-entry and on hide.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Idiom
{
	public class IdiomXiuLianUIView:IdiomBaseUIView
	{
		/// <summary>
		/// Chooses which preset PlayTween, PlayWordBgTween and PlayAnswerTween write into a Tween
		/// before playing it. Each method handles only some values, and an unhandled one replays
		/// the Tween with whatever settings it last had.
		/// </summary>
		public enum TweenType
		{
			Init,
			Right,
			RightTwo,
			Error,
			Hide
		}

		/// <summary>
		/// These group names tag the loops queued on TaskQueueManager so a whole group can be
		/// stopped at once. GroupGuang is only stopped, in OnHide.
		/// </summary>
		public string GroupInit="Init";
		public string GroupClickAnswer="ClickAnswer";
		public string GroupGuang="Guang";
		
		[AutoUIInject("Quit")]
		public EventTriggerListener Quit;
		
		[AutoUIInject]
		public GameObject HaveTimes;
		
		[AutoUIInject("HaveTimes/Progress/Slider")]
		public UITextSlider Progress;
		
		[AutoUIInject("HaveTimes/Playing/Time/Value")]
		public Text Time;
		
		[AutoUIInject("HaveTimes/Playing")]
		public GameObject	Playing;
		
		[AutoUIInject("HaveTimes/Playing/UnFinish")]
		public GameObject	UnFinish;
		
		[AutoUIInject("HaveTimes/Playing/Finish")]
		public GameObject	Finish;
		
		/// <summary>
		/// WordBgs, Words, WordTweens, WordBgTweens and TweenRectTransform are indexed by the same
		/// position. Loops run to Words.Length, so every other array must be at least that long.
		/// </summary>
		[AutoUIInject("HaveTimes/Playing/UnFinish/Question/Word?/Tween/Bg",1,4)]
		public Image[] WordBgs;
		
		[AutoUIInject("HaveTimes/Playing/UnFinish/Question/Word?/Tween/Value",1,4)]
		public Text[] Words;
		
		[AutoUIInject("HaveTimes/Playing/UnFinish/Question/Word?/Tween",1,4)]
		public Tween[] WordTweens;
		
		[AutoUIInject("HaveTimes/Playing/UnFinish/Question/Word?/Tween/Bg",1,4)]
		public Tween[] WordBgTweens;
		
		[AutoUIInject("HaveTimes/Playing/UnFinish/Question/Word?/Tween",1,4)]
		public RectTransform[] TweenRectTransform;
		
		/// <summary>
		/// AnswerTweens, Answers and ClickAnswers share one index. InitData loops to Answers.Length
		/// and reads Data.Answers[i], so the data must supply at least that many answers.
		/// </summary>
		[AutoUIInject("HaveTimes/Playing/UnFinish/Question/Answer?/Tween",1,2)]
		public Tween[] AnswerTweens;
		
		[AutoUIInject("HaveTimes/Playing/UnFinish/Question/Answer?/Tween/Value",1,2)]
		public Text[] Answers;
		
		[AutoUIInject("HaveTimes/Playing/UnFinish/Question/Answer?",1,2)]
		public EventTriggerListener[] ClickAnswers;
		
		[AutoUIInject("HaveTimes/Playing/UnFinish/Question")]
		public GameObject Question;
		
		[AutoUIInject("HaveTimes/Playing/UnFinish/XiuWeiTiSheng")]
		public Tween XiuWeiTiSheng;

		[AutoUIInject("HaveTimes/Playing/Finish/RewardPos")]
		public Tween RewardPosTween;
		[AutoUIInject("HaveTimes/Playing/Finish/RewardPos/Reward")]
		public Tween RewardTween;
		[AutoUIInject("HaveTimes/Playing/Finish/RewardPos/Reward")]
		public Image Reward;

		[AutoUIInject("HaveTimes/Playing/Finish/Tip")]
		public Tween FinishTip;
		
		[AutoUIInject("HaveTimes/Playing/PromoteEffect")]
		public GameObject	PromoteEffect;
		
		[AutoUIInject("HaveTimes/Playing/Guang/?",1,6)]
		public GameObject[] GuangEffect;

		/// <summary>
		/// SetGuangIcon switches on a leading run of these backgrounds, depending on how far the
		/// run has got.
		/// </summary>
		[AutoUIInject("Bg/?",0,8)]
		public GameObject[] Bgs;
		
		[AutoUIInject("HaveTimes/Playing/Player/Body")]
		public Image Body;
		
		[AutoUIInject("HaveTimes/Playing/Player/Head")]
		public Image Head;
		
		[AutoUIInject("HaveTimes/Playing/Player/Head/BiaoQing")]
		public Image BiaoQing;
		
		[AutoUIInject("HaveTimes/WeiKaiShi")]
		public GameObject WeiKaiShi;
		
		[AutoUIInject("HaveTimes/WeiKaiShi/Times")]
		public Text XiuLianTimes;
		
		[AutoUIInject("HaveTimes/WeiKaiShi/Start")]
		public EventTriggerListener StartXiuLian;
		
		[AutoUIInject("NoTimes")]
		public GameObject NoTimes;
		
		[AutoUIInject("NoTimes/Ok")]
		public EventTriggerListener NoTimesOk;
		
		private IdiomActivity _activity;
		/// <summary>
		/// Data is the question on screen. CurrentIndex is its position in
		/// CurrentIdiomXiuLianData.IdiomDatas and also drives the progress bar and the promotion
		/// every third question.
		/// </summary>
		public IdiomXiuLianData Data;
		public int CurrentIndex;
		/// <summary>
		/// Set true when an answer is clicked and back to false once InitData has loaded a
		/// question.
		/// </summary>
		public bool IsDone;
		
		
		protected override void InitAfterShow()
		{
			base.InitAfterShow();
			_activity=Model.IdiomActivity;
			
			GameObjectHelper.SetActiveSilent(RewardPosTween.gameObject,false);
			// A nonzero XiuLianUseTime means a countdown was running and saved its elapsed time.
			// The level is advanced and the time is cleared and saved before the panel is built.
			if(_activity.XiuLianUseTime!=0)
			{
				_activity.XiuLianUseTime=0;
				_activity.XiuLianLevel++;
				_activity.SaveData();
			}
			InitPanel();
			PromoteEffect.SetActive(false);
			// The banner is reshown if it is ready, otherwise a load is requested.
			if(IdiomSDKManager.readyBannerAd())
			{
				IdiomSDKManager.reshowBannerAd();
			}else{
				IdiomSDKManager.loadBannerAd();
			}
			Model.IdiomActivity.IsActivityBackOpen=true;
		}

		public void InitPanel()
		{
			// XiuLianTimes counts started runs, since StartXiuLianEvent increments it. At 3 or
			// more only NoTimes is shown. For example, a value of 2 keeps HaveTimes and the label
			// later shows 3-2=1.
			bool isNoTimes=_activity.XiuLianTimes>=3;
			GameObjectHelper.SetActiveSilent(HaveTimes,!isNoTimes);
			GameObjectHelper.SetActiveSilent(NoTimes,isNoTimes);
			if(!isNoTimes)
				RefreshPanel(false);
		}

		public void RefreshPanel(bool isStart)
		{
			GameObjectHelper.SetActiveSilent(Playing,isStart);
			GameObjectHelper.SetActiveSilent(WeiKaiShi,!isStart);
			// Everything after the visibility toggles waits for the callback given to
			// CurrentXiuLianLevel, because it reads CurrentIdiomXiuLianData and CurrentIndex is
			// reset there.
			_activity.CurrentXiuLianLevel(()=>
			                                                 {
				CurrentIndex=0;
				if(isStart)
				{
					GameObjectHelper.SetActiveSilent(UnFinish,true);
					GameObjectHelper.SetActiveSilent(Finish,false);
					InitData();
					StartTime();
				}
				else
				{
					// The not-started preview shows a fixed 120 seconds, not XiuLianTotal.
					Time.text=SystemTimeManager.GetTimeSecondFormat(120);
					XiuLianTimes.text=ManagerMediator.TextDict.GetString(TextDictType.IdiomXiuLianTimes,3-_activity.XiuLianTimes);
					SetGuangIcon();
				}
				SetProgress();
			});
		}

		private void SetPlayerIcon()
		{
			SetGuangIcon();
			SetBodyIcon();
			SetHeadIcon();
		}
		
		private void SetGuangIcon()
		{
			// The index is one more than the number of completed groups of three, with a floor of
			// 1. For example, CurrentIndex 0 gives 1 (Bgs[0] and Bgs[1] on), and CurrentIndex 7
			// gives 7/3+1=3 (Bgs[0] to Bgs[3] on). When the index reaches Bgs.Length-1, Bgs[0] is
			// switched off instead.
			int index=Mathf.Max(1,CurrentIndex/3+1);
			for(int i=0;i<Bgs.Length;i++)
			{
				if(index==Bgs.Length-1&&i==0)
				{
					GameObjectHelper.SetActiveSilent(Bgs[i],false);
				}
				else
				{
					GameObjectHelper.SetActiveSilent(Bgs[i],i<=index);
				}
			}
		}
		
		private void SetBodyIcon()
		{
		}
		
		private void SetHeadIcon()
		{
		}

		private void SetHeadBiaoQing(string biaoQing)
		{
		}
		
		public void SetProgress()
		{
			int maxLength=_activity.CurrentIdiomXiuLianData.IdiomDatas.Count;
			// For example, 2 of 9 answered fills the slider to 2/9 and passes both numbers to the
			// IdiomXiuLianTi text.
			Progress.SetValue(CurrentIndex,maxLength,0,true,ManagerMediator.TextDict.GetString(TextDictType.IdiomXiuLianTi,CurrentIndex,maxLength));
		}
		
		public void InitData(bool isAgain=false)
		{
			SetPlayerIcon();
			SetHeadBiaoQing("MoRen");
			
			// CurrentIndex must be below IdiomDatas.Count. PlayRight checks for the finish before
			// calling this again.
			Data=_activity.CurrentIdiomXiuLianData.IdiomDatas[CurrentIndex];
			if(isAgain)
				Data.RandomAnswer();
			
			for(int i=0;i<Words.Length;i++)
			{
				GameObjectHelper.SetActiveSilent(Words[i].gameObject,!Data.IsKong(i));
				// Every slot, the blank included, gets its real character, and Data.Idiom must
				// have at least Words.Length characters. The blank is hidden only by deactivating
				// its Text, until ClickAnswersEvent writes the chosen answer there.
				Words[i].text=Data.Idiom.ToCharArray()[i].ToString();
				Words[i].color=Color.black;
				// Zero scale lets the Init pop grow from nothing. Resetting y to 0 undoes the
				// 30-unit drop that RightTwo left on the previous question.
				WordTweens[i].transform.localScale=Vector2.zero;
				TweenRectTransform[i].localPosition=new Vector2(TweenRectTransform[i].localPosition.x,0);
				WordBgs[i].SetSprite(SpriteId.Image_XiuLian_WenZiDi_MoRen);
			}
			
			for(int i=0;i<Answers.Length;i++)
			{
				Answers[i].text=Data.Answers[i];
				AnswerTweens[i].transform.localScale=Vector2.zero;
				PlayAnswerTween(TweenType.Init,i);
			}

			// Stopping GroupInit first cancels any intro still pending from the previous question.
			// Otherwise two loops would keep calling PlayTween and PlayWordBgTween on the same
			// words. The new loop runs Words.Length times, 0.1 s apart, and the captured index
			// steps 0, 1, 2, 3.
			ManagerMediator.TaskQueueManager.StopGroup(GroupInit);
			int index=0;
			ManagerMediator.TaskQueueManager.LoopAction(()=>
			{
				PlayTween(TweenType.Init,index);
				PlayWordBgTween(TweenType.Init,index);
				index++;
			},()=>0.1f,true,GroupInit,Words.Length);
			IsDone=false;
		}

		public void StartTime()
		{
			// The countdown is keyed "XiuLianTime" and runs for XiuLianTotal minus XiuLianUseTime
			// seconds. Each tick stores the elapsed time and saves it, so with a total of 120 and
			// pTime 95, XiuLianUseTime becomes 25. At zero the level is advanced, the time is
			// cleared, the end screen is opened with this view, and the countdown is removed.
			Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("XiuLianTime",(float)(_activity.XiuLianTotal-_activity.XiuLianUseTime),delegate(int pTime)
			{
				if(pTime<=0)
				{
					_activity.XiuLianLevel++;
					_activity.CurrentXiuLianLevel(null);
					
					_activity.XiuLianUseTime=0;
					Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.IdiomXiuLianEnd,ShowParams = new object[]{this} });
					StopTime();
				}
				else
				{
					Time.text=SystemTimeManager.GetTimeSecondFormat(pTime);
					_activity.XiuLianUseTime=_activity.XiuLianTotal-pTime;
				}
				_activity.SaveData();
			});
		}

		private void StopTime()
		{
			// Removes the countdown by the same key StartTime used. It is called on a wrong
			// answer, on timeout, on finishing and on hide.
			Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("XiuLianTime");
		}
		
		public void StartXiuLianEvent()
		{
			RefreshPanel(true);
			// The attempt counter bumped here is what InitPanel compares against 3.
			_activity.PreXiuLianTime = ManagerMediator.SystemTimeManager.ServerTime;
			_activity.XiuLianTimes++;
		}
		
		public void ClickAnswersEvent(int clickIndex)
		{
			// Stopping GroupClickAnswer cancels loops still queued from an earlier click. The
			// blank always shows the clicked answer, right or wrong, before the outcome is
			// animated.
			IsDone=true;
			bool right=Data.IsRight(clickIndex);
			ManagerMediator.TaskQueueManager.StopGroup(GroupClickAnswer);
			GameObjectHelper.SetActiveSilent(Words[Data.HideIndex()].gameObject,true);
			Words[Data.HideIndex()].text=Data.Answers[clickIndex];
			SetHeadBiaoQing(right? "XiYue"  :  "BeiShang");

			if(right)
			{
				ManagerMediator.AudioManager.PlayAudio(AudioId.Right);
				PlayRight();
			}
			else
			{
				// The timer stops at once on a wrong answer, so the time spent reading the
				// explanation is not counted.
				StopTime();
				ManagerMediator.AudioManager.PlayAudio(AudioId.Error);
				for(int i=0;i<Words.Length;i++)
				{
					WordBgs[i].SetSprite(SpriteId.Image_XiuLian_WenZiDi_CuoWu);
					Words[i].color=Color.red;
				}
				PlayError();
			}
		}
		
		/// <summary>
		/// Each nested DelayAction is timed from its parent, so the steps add up as follows. At 0
		/// the words scale up one after another. At 0.1 s the backgrounds turn to the correct
		/// sprite with white text, while the answers shrink over 0.6 s. At 0.4 s the scale-up plays
		/// in reverse. At 0.8 s the words drop and fade. At 1.0 s a loop only counts waitIndex. At
		/// 1.6 s CurrentIndex advances.
		/// </summary>
		private void PlayRight()
		{
			int index=0;
			ManagerMediator.TaskQueueManager.LoopAction(()=>
			{
				PlayTween(TweenType.Right,index);
				index++;
			},()=>0.08f,true,GroupClickAnswer,Words.Length);

			ManagerMediator.TaskQueueManager.DelayAction(()=>
			{
				for(int i=0;i<Words.Length;i++)
				{
					WordBgs[i].SetSprite(SpriteId.Image_XiuLian_WenZiDi_ZhengQue);
					Words[i].color=Color.white;
				}
			},0.1f);
			PlayAnswer();
			ManagerMediator.TaskQueueManager.DelayAction(()=>
			{
				// The reverse pass starts at index 3 and counts down, so with four words it visits
				// 3, 2, 1, 0.
				index=3;
				ManagerMediator.TaskQueueManager.LoopAction(()=>
				{
					PlayTween(TweenType.Right,index,false);
					index--;
				},()=>0.08f,true,GroupClickAnswer,Words.Length);

				ManagerMediator.TaskQueueManager.DelayAction(()=>
				{
					index=0;
					ManagerMediator.TaskQueueManager.LoopAction(()=>
					{
						PlayTween(TweenType.RightTwo,index);
						PlayWordBgTween(TweenType.Hide,index);
						index++;
					},()=>0.04f,true,GroupClickAnswer,Words.Length);
					ManagerMediator.TaskQueueManager.DelayAction(()=>
					{
						int waitIndex=0;
						ManagerMediator.TaskQueueManager.LoopAction(()=>
						{
							waitIndex++;
						},()=>0.04f,true,GroupClickAnswer,Words.Length);
						ManagerMediator.TaskQueueManager.DelayAction(()=>
						{
							CurrentIndex++;
							// For example, with 9 questions the run finishes once CurrentIndex
							// reaches 9.
							bool finish=CurrentIndex>=_activity.CurrentIdiomXiuLianData.IdiomDatas.Count;
							SetProgress();
							GameObjectHelper.SetActiveSilent(UnFinish,!finish);
							GameObjectHelper.SetActiveSilent(Finish,finish);
							
							if(finish)
							{
								// Finish path: the tip shows for 0.4s, then the level is advanced,
								// the timer is stopped, the reward is offered for the time used,
								// and the cleared time is saved.
								GameObjectHelper.SetActiveSilent(FinishTip.gameObject,true);
								FinishTip.transform.localScale=Vector2.zero;
								FinishTip.PerformActing();
								ManagerMediator.TaskQueueManager.DelayAction(()=>
								{
									GameObjectHelper.SetActiveSilent(FinishTip.gameObject,false);
									_activity.XiuLianLevel++;
									_activity.CurrentXiuLianLevel(null);
									StopTime();
									// GetXiuLianReward reads XiuLianUseTime, so it must run before
									// the next line zeroes it. StopTime comes first so no tick
									// rewrites the value in between.
									GetXiuLianReward();
									_activity.XiuLianUseTime = 0;
									
									_activity.SaveData();
								},0.4f);
							}
							else
							{
								// Every third cleared question (CurrentIndex 3, 6, 9 and so on)
								// hides the question for 0.5 s while XiuWeiTiSheng plays.
								// PromoteEffect turned on here is only turned off again in
								// InitAfterShow.
								bool isPromote=CurrentIndex%3==0;
								//提升修为
								GameObjectHelper.SetActiveSilent(Question,!isPromote);
								GameObjectHelper.SetActiveSilent(XiuWeiTiSheng.gameObject,isPromote);
								if(isPromote)
								{
									ManagerMediator.AudioManager.PlayAudio(AudioId.XiuWeiPromote);
									GameObjectHelper.SetActiveSilent(PromoteEffect,true);
									XiuWeiTiSheng.transform.localScale=Vector2.zero;
									ManagerMediator.AudioManager.PlayAudio(AudioId.XiuWeiPromote);
									XiuWeiTiSheng.PerformActing();

									ManagerMediator.TaskQueueManager.DelayAction(()=>
									{
										GameObjectHelper.SetActiveSilent(XiuWeiTiSheng.gameObject,false);
										GameObjectHelper.SetActiveSilent(Question,true);
										
										SetPlayerIcon();
										SetHeadBiaoQing("MoRen");
									},0.5f);
								}
								else
								{
									SetHeadBiaoQing("MoRen");
								}
								// InitData runs straight away, not after the 0.5 s delay, so the
								// next question is already loaded behind the hidden Question
								// object when it reappears.
								InitData();
							}
						},0.6f);
					},0.2f);
				},0.4f);
			},0.4f);
		}
		
		private void PlayError()
		{
			// Each word shakes in turn, 0.08 s apart. The answers shrink over 0.4 s, and at 0.4 s
			// the explanation screen opens with this view as its parameter.
			int index=0;
			ManagerMediator.TaskQueueManager.LoopAction(()=>
			{
				PlayTween(TweenType.Error,index);
				index++;
			},()=>0.08f,true,GroupClickAnswer,Words.Length);
			
			PlayAnswer(0.4f);
			
			ManagerMediator.TaskQueueManager.DelayAction(()=>
			{
				Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.IdiomXiuLianExplain,ShowParams = new object[]{this} });
			},0.4f);
		}
		
		private void PlayAnswer(float time=0.6f)
		{
			for(int i=0;i<Answers.Length;i++)
			{
				PlayAnswerTween(TweenType.Hide,i,time);
			}
		}
		
		private void GetXiuLianReward()
		{
			// The chest is given only when XiuLianUseTime is 60 or less, and only when a template
			// row exists for the reward id.
			if(Model.IdiomActivity.XiuLianUseTime <= 60)
			{
				// The template row supplies the ItemId and Count passed to the success screen.
				int itemid = Model.IdiomActivity.GetXiuLianRewardTemplateId();
				TableTemplateXiuLian templateRow = ManagerMediator.DataManager.GetTableData<TableTemplateXiuLian>(itemid);
				if (templateRow == null)
				{
					return;
				}
				TableTemplateDianGuWord worldTemplate = null;
				// Only for ItemId 7 is a word template fetched. Random.Range with ints excludes
				// the upper bound, so worldIndex falls between 0 and Idiom.Length-1, and that
				// character is recorded through SetIdiomDianGuDictionary.
				if (templateRow.ItemId==7)
				{
					worldTemplate = Model.IdiomActivity.GetIdiomDianWordId();
				}
				int worldIndex= -1;
				if (worldTemplate != null)
				{
					worldIndex = UnityEngine.Random.Range(0, worldTemplate.Idiom.Length);
					Model.IdiomActivity.SetIdiomDianGuDictionary(worldTemplate, worldIndex);
				}
			
				GameObjectHelper.SetActiveSilent(RewardPosTween.gameObject,true);
				// The chest appears closed at a fixed position and bounces. After 1.2 s it
				// switches to the open sprite, and 0.1 s later it hides and the success screen
				// opens. The screen gets the chosen character, or null when worldIndex stayed -1.
				RewardPosTween.transform.localPosition=new Vector2(239,426);
				RewardPosTween.PerformActing();
				Reward.SetSprite(SpriteId.Image_DaBaoXiang_Guan);
				PlayRewardTween();
			
				ManagerMediator.TaskQueueManager.DelayAction(()=>
				{
					Reward.SetSprite(SpriteId.Image_DaBaoXiang_Kai);
					ManagerMediator.TaskQueueManager.DelayAction(()=>
					{
						GameObjectHelper.SetActiveSilent(RewardPosTween.gameObject,false);
						Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = UIDefine.Name.IdiomGetSomethingSuccess,ShowParams = new object[]{templateRow.ItemId,templateRow.Count,-1,worldIndex == -1 ? null : worldTemplate.Idiom[worldIndex].ToString()} });
					},0.1f);
				},1.2f);
			}
		}

		/// <summary>
		/// Writes a preset into WordTweens[index].TweenData and plays it forward, or in reverse
		/// when isOrder is false. Error and RightTwo take their start point from the current
		/// anchoredPosition, which is why InitData resets y first.
		/// </summary>
		public void PlayTween(TweenType tween,int index,bool isOrder=true)
		{
			WordTweens[index].TweenData.LoopType=DG.Tweening.LoopType.Yoyo;
			WordTweens[index].TweenData.DoTweenType=DG.Tweening.Ease.OutSine;

			if(tween==TweenType.Error)
			{
				WordTweens[index].ActingType=ActingType.RectPosition;
				WordTweens[index].TweenData.Time=0.05f;
				// With a 0.05 s yoyo repeated 5 times, the word shakes between 3 units left of its
				// spot and its spot.
				WordTweens[index].TweenData.From=TweenRectTransform[index].anchoredPosition-new Vector2(3,0);
				WordTweens[index].TweenData.To=TweenRectTransform[index].anchoredPosition+new Vector2(0,0);
				WordTweens[index].TweenData.TweenCount=5;
			}
			else if(tween==TweenType.Right)
			{
				WordTweens[index].ActingType=ActingType.Scale;
				WordTweens[index].TweenData.Time=0.1f;
				WordTweens[index].TweenData.From=Vector2.one;
				WordTweens[index].TweenData.To=new Vector2(1.1f,1.1f);
				WordTweens[index].TweenData.TweenCount=1;
			}
			else if(tween==TweenType.RightTwo)
			{
				WordTweens[index].ActingType=ActingType.RectPosition;
				WordTweens[index].TweenData.Time=0.06f;
				WordTweens[index].TweenData.From=TweenRectTransform[index].anchoredPosition;
				WordTweens[index].TweenData.To=TweenRectTransform[index].anchoredPosition-new Vector2(0,30);
				WordTweens[index].TweenData.TweenCount=1;
			}
			else if(tween==TweenType.Init)
			{
				WordTweens[index].ActingType=ActingType.Scale;
				WordTweens[index].TweenData.Time=0.15f;
				WordTweens[index].TweenData.From=Vector2.zero;
				WordTweens[index].TweenData.To=Vector2.one;
				WordTweens[index].TweenData.TweenCount=1;
			}

			if(isOrder)
				WordTweens[index].PerformActing();
			else
				WordTweens[index].PerformReverseActing();
		}

		public void PlayWordBgTween(TweenType tween,int index)
		{
			if(tween==TweenType.Init)
			{
				WordBgTweens[index].ActingType=ActingType.Alpha;
				WordBgTweens[index].TweenData.Time=0.15f;
				WordBgTweens[index].TweenData.From=Vector4.zero;
				WordBgTweens[index].TweenData.To=Vector4.one;
				WordBgTweens[index].TweenData.TweenCount=1;
				TweenBase.DoValueActing(delegate (float value ){
					Words[index].color=new Vector4(Words[index].color.r,Words[index].color.g,Words[index].color.b,value);
				},0,1,0.15f,DG.Tweening.Ease.Linear);
			}
			else if(tween==TweenType.Hide)
			{
				WordBgTweens[index].ActingType=ActingType.Alpha;
				WordBgTweens[index].TweenData.Time=0.15f;
				WordBgTweens[index].TweenData.From=Vector4.one;
				WordBgTweens[index].TweenData.To=Vector4.zero;
				WordBgTweens[index].TweenData.TweenCount=1;
				TweenBase.DoValueActing(delegate (float value ){
					Words[index].color=new Vector4(Words[index].color.r,Words[index].color.g,Words[index].color.b,value);
				},1,0,0.15f,DG.Tweening.Ease.Linear);
			}

			WordBgTweens[index].TweenData.LoopType=DG.Tweening.LoopType.Yoyo;
			WordBgTweens[index].TweenData.DoTweenType=DG.Tweening.Ease.OutSine;
			WordBgTweens[index].PerformActing();
		}

		public void PlayAnswerTween(TweenType tween,int index,float time=0.6f)
		{
			if(tween==TweenType.Hide)
			{
				AnswerTweens[index].ActingType=ActingType.Scale;
				AnswerTweens[index].TweenData.Time=time;
				AnswerTweens[index].TweenData.From=Vector2.one;
				AnswerTweens[index].TweenData.To=Vector2.zero;
				AnswerTweens[index].TweenData.TweenCount=1;
			}
			else if(tween==TweenType.Init)
			{
				AnswerTweens[index].ActingType=ActingType.Scale;
				AnswerTweens[index].TweenData.Time=time;
				AnswerTweens[index].TweenData.From=Vector2.zero;
				AnswerTweens[index].TweenData.To=Vector2.one;
				AnswerTweens[index].TweenData.TweenCount=1;
			}

			AnswerTweens[index].TweenData.LoopType=DG.Tweening.LoopType.Yoyo;
			AnswerTweens[index].TweenData.DoTweenType=DG.Tweening.Ease.OutSine;
			AnswerTweens[index].PerformActing();
		}
		
		private void PlayRewardTween()
		{
			// The chest scale yoyos between 0.4 and full size, 0.45 s per leg, with TweenCount 3.
			RewardTween.TweenData.Time=0.45f;
			RewardTween.TweenData.From=new Vector2(0.4f,0.4f);
			RewardTween.TweenData.To=Vector2.one;
			RewardTween.TweenData.LoopType=DG.Tweening.LoopType.Yoyo;
			RewardTween.TweenData.DoTweenType=DG.Tweening.Ease.OutSine;
			RewardTween.TweenData.TweenCount=3;
			RewardTween.PerformActing();
		}
		
		protected override void OnHide()
		{
			base.OnHide();
			// Stopping the countdown and all three groups keeps queued loops from touching this
			// view after it is hidden. Nothing is saved here; the countdown saves on each tick.
			StopTime();
			ManagerMediator.TaskQueueManager.StopGroup(GroupInit);
			ManagerMediator.TaskQueueManager.StopGroup(GroupClickAnswer);
			ManagerMediator.TaskQueueManager.StopGroup(GroupGuang);
		}
	}
}
