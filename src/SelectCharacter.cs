/*
 * Lays the non-null MoveGo transforms out evenly on a circle of radius Round around this object,
 * turns each one toward MyCamera every frame, and spins the whole ring one slot per horizontal
 * swipe. A mouse release that hits a collider whose fifth name character is 0 to 3 sends
 * "SHOWSELECT" with that digit and hides MainGo. EndPos holds the settled Y angle each spin starts
 * from, and _bMove blocks a new spin until the running tween has completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class SelectCharacter : MonoBehaviour
{
	private int _i;
	private int _j;
	public List<Transform> MoveGo;

	[HideInInspector]
	[SerializeField]
	public float EndPos;

	private bool _bMove;
	public Transform MyCamera;
	public GameObject MainGo;
	[HideInInspector]
	[SerializeField]
	public float Round;
	[HideInInspector]
	[SerializeField]
	public int Count;
	[HideInInspector]
	[SerializeField]
	public float Timer=0.7f;
	void Awake ()
	{
		EndPos = transform.eulerAngles.y;
	}

	void Start()
	{
		SetCardPosition();
	}
	void Update ()
	{
		SelectAllToCamera();


	
		Raycast1();
		
		
	}
	void Raycast1()
	{
		if(Input.GetMouseButtonUp(0))
		{
			Ray ray = MyCamera.camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit))
			{
				// Needs a collider name of at least five characters; for "Card2" the digit is "2",
				// and any other character matches no case, so nothing happens.
				switch (hit.collider.name.Substring(4,1))
				{
				case "0":
					Facade.Instance.SendNotification("SHOWSELECT",0);
					Close();
					break;
				case "1":
					Facade.Instance.SendNotification("SHOWSELECT",1);
					Close();
					break;
				case "2":
					Facade.Instance.SendNotification("SHOWSELECT",2);
					Close();
					break;
				case "3":
					Facade.Instance.SendNotification("SHOWSELECT",3);
					Close();
					break;
				}
			}
		}
	}
	public void Show()
	{
	}
	public void Close()
	{
		MainGo.SetActive(false);
	}
	void OnEnable()
	{
		EasyTouch.On_Swipe += OnSwipeEnd;
	}

	void OnSwipeEnd(Gesture gesture)
	{
		if(gesture.deltaPosition.x > 0 && !_bMove)
		{
			Go();
		}
		else if(gesture.deltaPosition.x < 0 && !_bMove)
		{
			Go2();
		}
	}
	public void Go()
	{
		_bMove = true;
		// (int)EndPos is truncated before subtracting 360 / Count, which is an integer division:
		// with Count 5 and EndPos 90.4 the target is 90 - 72 = 18.
		LeanTween.rotateY(gameObject, (int) EndPos - 360 / Count,Timer).setOnComplete(x =>
		{
			// Reads the angle back from eulerAngles, which Unity reports in 0 to 360, so EndPos
			// stays in that range across spins.
			EndPos = transform.eulerAngles.y;
			_bMove = false;
		});
	}
	private void Go2()
	{
		_bMove = true;
		LeanTween.rotateY(gameObject, (int) EndPos + 360 / Count,Timer).setOnComplete(x =>
		{
			EndPos = transform.eulerAngles.y;
			_bMove = false;
		});
	}
	
	public void SelectAllToCamera()
	{
		foreach (var trans in MoveGo.Where(trans => trans != null))
		{
			trans.LookAt(MyCamera);
		}
	}
	public void SetCardPosition()
	{
		// Guards the 360f / Count division below against zero.
		if(Count == 0){Count = 1;}
		int index = 1;
		foreach (var trans in MoveGo.Where(x => x != null))
		{
			// index starts at 1, so with Count 4 and Round 2 the first card lands at 90°: cos and
			// sin rounded to three places give x 0 and z 2.
			float angle = 360f / Count * index;
			
			float   tempZ=(float)Math.Round(Math.Sin(angle*3.1415/180),3)*Round;
			float tempx=   (float)Math.Round(Math.Cos(angle*3.1415/180),3)*Round; 

			trans.localPosition = new Vector3(tempx,0,tempZ);
			index++;
		}
	}
	void OnDisable()
	{
		EasyTouch.On_Swipe -= OnSwipeEnd;
	}
}
