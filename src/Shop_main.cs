/*
 * Counts down to the next twelve-hour refresh mark on the Lefttime label: Settime derives hours,
 * minutes and seconds from the local clock, and Reflashtime ticks them down once a second.
 */
using UnityEngine;
using System.Collections;
using System;
public class Shop_main : MonoBehaviour {
	DateTime now_time;
	private int Hour;
	private int Min;
	private int Sec;

	UILabel Lefttime;

	void OnEnable()
	{
		Settime();//得到当前时间：转换为，剩余时间
		// OnEnable runs before Start, so the first tick uses this value; Start's Settime then
		// overwrites it.
		StartCoroutine(Reflashtime());
	}
	void Awake()
	{
		// GameObject.Find only finds active objects, so the label must be active at Awake.
		Lefttime = GameObject.Find("Lefttime").GetComponent<UILabel>();
	}
	void Start () {
		Settime();
	}
	/// <summary>
	/// 刷新时间
	/// </summary>
	IEnumerator Reflashtime()
	{
		while(true)
		{
			//计算剩余秒数
			Sec -- ;
			//判断是否小于0
			if(Sec < 0)
			{
				Sec = 59;
				Min --;
			}
			if(Min < 0)
			{
				Min = 59;
				Hour --;
			}

			if(Hour == 0 && Min == 0 && Sec == 0)
			{
				//重置时间
				Hour = 11;
				Min = 60;
				Sec = 60;
			}

			//显示文本
			Lefttime.text = "距离自动刷新还有:" + Hour.ToString() + " : " + Min.ToString() + " : " + Sec.ToString();
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// 进入时计算下一次刷新的时间差
	/// </summary>
	private void Settime()
	{
		now_time = DateTime.Now;
		// 本地现在的时间，以DateTime类型返回
		//得到相差的时间

		Hour = 23 - now_time.Hour;
		// At 14:20:15 this gives Hour 9, Min 40, Sec 45; at 03:00 Hour is 20 and becomes 8.
		if(Hour >= 12){ Hour = Hour - 12;}
		Min = 60 - now_time.Minute;//相差的分
		Sec = 60 - now_time.Second;
	}
}
