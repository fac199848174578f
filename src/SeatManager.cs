/*
 * Keeps one hero slot in a column of front, middle and back seats, and moves heroes forward when
 * the hero in this seat is removed. GetDieMS first moves heroes forward through ChangeSeat and
 * OpBackHasOne. For a fight seat it then updates the GameManager's target slot for its row. The
 * "Player" tag picks the side and Row picks the row, so each fight seat reads and writes one of
 * four shared Target fields. OtherFightSeat is the matching fight seat in the other row.
 */
using UnityEngine;

public class SeatManager : MonoBehaviour
{
	public int SeatNum;
	public bool FightSeat;
	public bool Middle;
	public bool Back;
	public int Row;
	/// <summary>
	/// ChangeSeat reads MyHero on these links without null checks, so a fight seat needs both
	/// MiddleSeat and BackSeat, and a middle seat needs BackSeat.
	/// </summary>
	public SeatManager HeadSeat;
	public SeatManager MiddleSeat;
	public SeatManager BackSeat;
	public HeroManager MyHero;
	public Transform Root;
	public GameManager GameManager;
	public GameObject GameObject;
	public Transform Transform;

	public SeatManager OtherFightSeat; //对应的另外一个战斗位置。例：战士1从中排和后排调整到前排时，需要同时另外要处理战士2的战斗目标列表

	void Awake()
	{
		Transform = this.transform;
		GameObject = this.gameObject;
		Root = this.transform.root;
		this.GameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
	}

	public void GetDieMS(HeroManager target)
	{
		ChangeSeat();

		if (!FightSeat)
		{
			return;//不是战斗岗位,直接退出即可，不需要处理目标
		}
		else
		{
			//如果有退上来的英雄，则需要重置目标列表
			if (TryChangeTarget())
			{
				OtherFightSeat.ChangeTargets();
				ChangeTargets();
			}
			else
			{
				// The other row still holds a target, so this row's slot is cleared rather than
				// refilled.
				SetTargetNull();
			}
		}
	}

	bool TrySetTargetNull()
	{
		if (!FightSeat)
		{
			return false; //不是战斗岗位,直接退出即可，不需要处理目标
		}

		return true;
	}

	void SendMsToBackOne()
	{
		if (MiddleSeat.MyHero != null)
		{
		}
	}

	/// <summary>
	/// 调整位置
	/// </summary>
	void ChangeSeat()
	{
		// Pulls the nearest occupied seat forward. With both seats behind filled, the middle hero
		// moves to the front and the back hero to the middle. With both empty, the hero is
		// unparented and the seat left empty.
		if (FightSeat)
		{
			if (BackSeat.MyHero == null && MiddleSeat.MyHero == null)
			{
				MyHero.Transform.parent = null;
				MyHero = null;
			}

			else if (MiddleSeat.MyHero != null && BackSeat.MyHero == null)
			{
				OpBackHasOne(MiddleSeat); //后方位置不存在人
			}

			else if (BackSeat.MyHero != null && MiddleSeat.MyHero == null)
			{
				OpBackHasOne(BackSeat);
			}

			else if (BackSeat.MyHero != null && MiddleSeat.MyHero != null)
			{
				OpBackHasOne(MiddleSeat);
				MiddleSeat.MyHero = BackSeat.MyHero;
				MiddleSeat.MyHero.Transform.parent = MiddleSeat.transform;
				MiddleSeat.MyHero.RoleData.Seat = MiddleSeat.SeatNum;
				MiddleSeat.MyHero.RoleData.SeatManager = MiddleSeat;
				BackSeat.MyHero = null;
			}
		}
		else
		{
			if (Middle)
			{
				if (BackSeat.MyHero != null)
				{
					OpBackHasOne(BackSeat);
				}
				else //中间场无人，后场无人
				{
					MyHero.Transform.parent = null;
					MyHero = null;
				}
			}
			else if (Back)
			{
				MyHero.Transform.parent = null;
				MyHero = null;
			}
		}
	}

	void SetTargetNull()
	{
		if (GameObject.CompareTag("Player"))
		{
			// Any Row other than 1 is treated as row 2.
			if (Row == 1)
			{
				GameManager.TargetPlayer1 = null;
			}
			else
			{
				GameManager.TargetPlayer2 = null;
			}
		}
		else
		{
			if (Row == 1)
			{
				GameManager.TargetEnemy1 = null;
			}
			else
			{
				GameManager.TargetEnemy2 = null;
			}
		}
	}

	void OpBackHasOne(SeatManager from)
	{
		// Precondition: both MyHero and from.MyHero are non-null. The old hero is detached
		// before the hero behind is parented to this seat and stamped with its number.
		HeroManager des = MyHero;
		MyHero = from.MyHero;
		des.Transform.parent = null;
		MyHero.Transform.parent = transform;
		MyHero.RoleData.Seat = SeatNum;
		MyHero.RoleData.SeatManager = this;
		from.MyHero = null;
	}

	bool TryChangeTarget()
	{
		if (!FightSeat)
			return false;

		if (GameObject.CompareTag("Player"))
		{
			if (Row == 1 && GameManager.TargetPlayer2 == null)
			{
				return true;
			}

			if (Row == 2 && GameManager.TargetPlayer1 == null)
			{
				return true;
			}
		}
		else
		{
			if (Row == 1 && GameManager.TargetEnemy2 == null)
			{
				return true;
			}

			if (Row == 2 && GameManager.TargetEnemy1 == null)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// MyHero can be null here once ChangeSeat has emptied the seat, and that null goes into the
	/// slot.
	/// </summary>
	public void ChangeTargets()
	{
		if (GameObject.CompareTag("Player"))
		{
			if (Row == 1)
			{
				GameManager.TargetPlayer1 = MyHero;
			}
			else
			{
				GameManager.TargetPlayer2 = MyHero;
			}
		}
		else
		{
			if (Row == 1)
			{
				GameManager.TargetEnemy1 = MyHero;
			}
			else
			{
				GameManager.TargetEnemy2 = MyHero;
			}
		}
	}
}
