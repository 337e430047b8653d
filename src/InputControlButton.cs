/*
 * Turns a held UI button into per-frame calls on the game manager. Pointer down and up toggle
 * pressing, and while pressing, Update calls the manager method that matches this button's
 * InputType. When not pressing, it clears the static flag for its type. Every frame it also
 * releases the brakes when neither the accel nor the brake flag is set, and releases each steering
 * side whose flag is clear. The static flags are shared by all buttons.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// this script is used for button controlling mode

public class InputControlButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public static bool isAccelPressed = false;
    public static bool isBrakePressed;
    public static bool isLeftPressed;
    public static bool isRightPressed;
    private bool pressing;

    InfRacer_GameManager gameManager;
	
	public enum InputType{
	Accel,
	Brake,
	Left,
	Right,
	}
	
	public InputType inputT;
	
    void Start()
    {
        // Static fields outlive scene loads, so each Start clears them again.
        isAccelPressed = false;
        isBrakePressed = false;
        isLeftPressed = false;
        isRightPressed = false;
        gameManager = GameObject.FindGameObjectWithTag("GameM").GetComponent<InfRacer_GameManager>();
    }

    public void OnInput()
    {
	
	
	if(inputT==InputType.Accel)
	{
	gameManager.OnAccelApplied();
	}
	else if(inputT==InputType.Brake)
	{
	gameManager.OnBrakeApplied();
	}
	else if(inputT==InputType.Left)
	{
	gameManager.OnLeftControlPressed();
	}
	else if(inputT==InputType.Right)
	{
	gameManager.OnRightControlPressed();
	}
	
	
	
    }

	
	
    public void OnPointerDown(PointerEventData eventData)
    {
        pressing=true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }

    // Update is called once per frame
    void Update()
    {
    if(pressing){
	OnInput();
	}
	else{
	
	if(inputT==InputType.Accel)
	{
	isAccelPressed = false;
	}
	else if(inputT==InputType.Brake)
	{
	isBrakePressed = false;
	}
	else if(inputT==InputType.Left)
	{
	isLeftPressed =false;
	}
	else if(inputT==InputType.Right)
	{
	isRightPressed =false;
	}
	
	
    }
	
	if ( !isAccelPressed && !isBrakePressed)
	{
	//brakes released
	gameManager.OnBrakeReleased();
	}
	
	if(!isLeftPressed)
	{
	gameManager.OnLeftControlReleased();
	}
	
	if(!isRightPressed)
	{
	gameManager.OnRightControlReleased();
	}
	
	}
}
