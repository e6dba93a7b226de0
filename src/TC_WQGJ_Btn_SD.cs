/*
 * Hold-to-move button: while the pointer is down, each frame moves the player body along x at
 * direction units per second, using MovePosition; the sign of direction sets the side.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TC_WQGJ_Btn_SD : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    private bool isDown;

    public float direction;
    public Rigidbody player;

    public void OnPointerDown(PointerEventData eventData)
    {
        isDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDown = false;
    }



    private void Update()
    {
        if (isDown)
        {
            player.MovePosition(player.position + Vector3.right * Time.deltaTime * direction);
        }

    }

}
