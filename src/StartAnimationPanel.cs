/*
 * Plays a newspaper sequence at the game's start, at its normal end, or at game over, then hands
 * control to GameCenter. Each Show method hides everything, rebuilds the headline arrays, fills
 * the newspaper panels and calls PlayNextPage. PlayNextPage reveals one paper with a tween, then
 * waits for a tap on btnNext before showing the next. After the last paper, the start sequence
 * adds a notice sheet and a fill animation before starting the game. The end and game-over
 * sequences call OverGame instead. Either path ends by destroying the panel.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
using MellaZo;

public class StartAnimationPanel : PopupUIbase {
	public ButtonExtend btnNext;
	public List<NewPaperPanel> newPapers;
	public Transform TongZhiDan;
	public NewPaperData[] StartStory;
	public NewPaperData[] gameEnd;
	public NewPaperData[] gameOver1;
	public NewPaperData[] gameOver2;
	public NewPaperData[] gameOver3;

	private PlayerInfo play;
	/// <summary>
	/// papaerIndex counts papers already revealed. SetDoTween advances it, and the tap handler
	/// compares it with newPapers.Count.
	/// </summary>
	private int papaerIndex;
	private bool isStart;
	public override void Init()
	{
		base.Init();
		isHaveMask = false;
		uiType = type.normal;
		gameObject.SetActive(true);
		btnNext = transform.GetComponent<ButtonExtend>();
		newPapers = new List<NewPaperPanel>();
		newPapers.Add(transform.Find("KaoLaRiBao").GetComponent<NewPaperPanel>());
		newPapers.Add(transform.Find("HuanQiuRiBao").GetComponent<NewPaperPanel>());
		newPapers.Add(transform.Find("JinJiXunRiBao").GetComponent<NewPaperPanel>());
		newPapers.Add(transform.Find("GuoMingRiBao").GetComponent<NewPaperPanel>());
		TongZhiDan = transform.Find("TongZhiDan");
	}

	/// <summary>
	/// The headline arrays are rebuilt on every show. Only the start story gets a time here;
	/// InitPaper stamps the other sets with the player's game time.
	/// </summary>
	public void InitValue()
	{
		StartStory = new NewPaperData[] {
		new NewPaperData(){title="各国股价、房价震荡！财务部：\n绝无次贷危机可能",time=Unit.StartTime},
		new NewPaperData(){title="制造业大规模裁员!\n次贷危机是如何形成的.",time=Unit.StartTime},
		new NewPaperData(){title="考拉市首富Z氏董事长：\n相信国家能够渡过难关!!!",time=Unit.StartTime},
		new NewPaperData(){title="Z氏集团破产,董事长重症昏迷,仅留独子一间食品工厂",time=Unit.StartTime}
	};
		gameEnd = new NewPaperData[] {
		new NewPaperData(){title="前任Z氏集团董事长日前康复出院\n医疗奇迹！"},
		new NewPaperData(){title="诺和平奖得主公布：\n推进医疗科技的商业巨子"},
		new NewPaperData(){title="巨浪中的舵手：\nZ氏集团沉浮纪"},
		new NewPaperData(){title="Z氏集团董事长急流勇退，\n商界传奇归隐田园"}
	};
		gameOver1 = new NewPaperData[] {
		new NewPaperData(){title="讣告：前任Z氏集团董事长辞世"},
		new NewPaperData(){title="诺和平奖得主公布：\n推进医疗科技的商业巨子"},
		new NewPaperData(){title="巨浪中的舵手：\nZ氏集团沉浮纪"},
		new NewPaperData(){title="Z氏集团董事长宣布隐退，\n继任者由董事会选定"}
	};
		gameOver2 = new NewPaperData[] {
		new NewPaperData(){title="讣告：前任Z氏集团董事长辞世"},
		new NewPaperData(){title="医疗机构回应收费高昂：\n成本提升，迫不得已"},
		new NewPaperData(){title="行业解密：职业经理人\n如何帮助企业提高效益"},
		new NewPaperData(){title="Z氏集团董事长宣布隐退，\n继任者由董事会选定"}
	};
		gameOver3 = new NewPaperData[] {
		new NewPaperData(){title="讣告：前任Z氏集团董事长辞世"},
		new NewPaperData(){title="如无资本注入，\n医疗科技未来数年将无寸进"},
		new NewPaperData(){title="经济危机下的民生：\n覆巢之下焉有完卵"},
		new NewPaperData(){title="Z氏集团董事长宣布隐退，\n继任者由董事会选定"}
	};
	}

	public void HideAll()
	{
		for (int i = 0; i < newPapers.Count; i++)
			newPapers[i].gameObject.SetActive(false);
		TongZhiDan.gameObject.SetActive(false);
	}
	public void ShowStart()
	{
		HideAll();
		InitValue();
		ShowView();
		isStart = true;
		InitPaper(StartStory);
		papaerIndex = 0;
		PlayNextPage();
	}
	public void ShowEnd()
	{
		HideAll();
		isStart = false;
		play = GetObject<PlayerInfo>();
		InitValue();
		ShowView();
		InitPaper(gameEnd);
		papaerIndex = 0;
		PlayNextPage();

		// The normal ending deletes both save files. Any exception from the deletes is swallowed,
		// and the animation has already started by this point.
		try
		{
			RWLocalFile.DelectFile(GlobalData.SavePath() + "/SaveFile.sav");
			RWLocalFile.DelectFile(GlobalData.SavePath() + "/SaveFile.bank");
		}
		catch
		{
		}
	}
	public void ShowOver()
	{
		HideAll();
		isStart = false;
		play = GetObject<PlayerInfo>();
		InitValue();
		ShowView();

		// Averages the levels of all hospital skills except id "104" using integer division. For
		// example, levels 3, 4 and 6 give 13 / 3 = 4. With no counted skills the average stays 0.
		var enumerator = play.hospital.skillItem.GetEnumerator();

		int sum = 0;
		int n = 0;
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value.Id != "104")
			{
				sum += enumerator.Current.Value.Lv;
				n++;
			}
		}

		if (n > 0)
		{
			sum /= n;
		}

		// Below Unit.GameOver2 the gameOver3 set is used, below Unit.GameOver1 the gameOver2 set,
		// and otherwise the gameOver1 set.
		if (sum < Unit.GameOver2)
		{
			InitPaper(gameOver3);
		}
		else if (sum < Unit.GameOver1)
		{
			InitPaper(gameOver2);
		}
		else
		{
			InitPaper(gameOver1);
		}
		papaerIndex = 0;
		PlayNextPage();
	}
	/// <summary>
	/// Index i addresses both data and newPapers, so data can have no more entries than there are
	/// panels. On the non-start path play must already be set; ShowEnd and ShowOver set it before
	/// calling this.
	/// </summary>
	public void InitPaper(NewPaperData[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			if (!isStart)
			{
				data[i].time = play.GameTime();
			}
			newPapers[i].InitShow(data[i]);
		}
	}

	/// <summary>
	/// Advances papaerIndex and clears btnNext's listeners so a tap does nothing during the tween.
	/// The target moves to local position (20, 0, 0) while shrinking from double size, and OnClick
	/// runs once the 0.6-second scale tween completes.
	/// </summary>
	public void SetDoTween(Transform tran, UnityAction OnClick)
	{
		papaerIndex++;
		btnNext.onClick_RemoveAllListener();
		tran.DOLocalMove(Vector3.zero + new Vector3(20, 0, 0), 0.6f);
		tran.localScale = Vector3.one * 2;
		tran.DOScale(Vector3.one, 0.6f).OnComplete(() =>
		{
			OnClick();
		});
	}

	/// <summary>
	/// papaerIndex is already incremented by the time the tap handler reads it. With four papers,
	/// taps one to three show papers two to four, and the fourth tap finds papaerIndex equal to
	/// newPapers.Count and ends the sequence.
	/// </summary>
	public void PlayNextPage()
	{
		//第一步：显示报纸
		newPapers[papaerIndex].gameObject.SetActive(true);
		SetDoTween(newPapers[papaerIndex].transform, () =>
		{
			//第二步：定标
			btnNext.onClick_RemoveAllListener();
			btnNext.onClick_AddListener(() =>
			{
				//到最后一张是，显示通知单
				if (papaerIndex >= newPapers.Count)
				{
					//如果是结局动画，不进入游戏界面
					if (isStart)
					{
						//第三步：显示通知单
						TongZhiDan.gameObject.SetActive(true);
						// SetDoTween clears the listeners again. That leaves the listener added
						// when the notice tween completes as the only one, and the last listener
						// is added only after the fill tween finishes.
						SetDoTween(TongZhiDan, () =>
						{
							//第四步：定标
							btnNext.onClick_AddListener(() =>
							{
								//第五步：显示董事长头像
								Image image = TongZhiDan.Find("Name").GetComponent<Image>();
								btnNext.onClick_RemoveAllListener();
								image.DOFillAmount(1, 1).OnComplete(() =>
								{
									//第六部：定位,准备开始游戏
									btnNext.onClick_AddListener(() =>
									{
										//第七步：开始游戏，脱离加载界面
										GameCenter.Single.StartGame(false);
										Destroy(gameObject);
									});
								});
							});
						});
					}
					else
					{
						GameCenter.Single.OverGame();
						Destroy(gameObject);
					}
				}
				else
				{
					PlayNextPage();
				}
			});
		});
	}
}
