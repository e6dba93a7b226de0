/*
 * Turns a horizontal drag into a switch between two hall areas, where the drag's start and end X
 * decide which HallRoomService area method runs. Init separately widens both area panels to the
 * parent's width.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HallRoomDargHelper : MonoBehaviour, IBeginDragHandler, IEventSystemHandler, IEndDragHandler
{
	private float _startXPos;

	private float _endXPos;

	public ScrollRect _hallroomScroll;

	public RectTransform _chooseRec;

	public RectTransform _economiRec;

	private float _screenWidth;

	public void Init()
	{
		_screenWidth = base.transform.parent.GetComponent<RectTransform>().sizeDelta.x;
		_chooseRec.sizeDelta = new Vector2(_screenWidth, _chooseRec.sizeDelta.y);
		_economiRec.sizeDelta = new Vector2(_screenWidth, _economiRec.sizeDelta.y);
	}

	private void CheckPos()
	{
		// A leftward swipe, e.g. 500 to 200, opens the choose area; equal positions fall through
		// to the economic area.
		if (_startXPos > _endXPos)
		{
			ToLeft();
		}
		else
		{
			ToRoght();
		}
	}

	private void ToRoght()
	{
		MonoSingleton<HallRoomService>.Instance.GoToEconomicArea(null);
	}

	private void ToLeft()
	{
		MonoSingleton<HallRoomService>.Instance.GoToChooseArea();
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		_startXPos = eventData.position.x;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		_endXPos = eventData.position.x;
		CheckPos();
	}
}
