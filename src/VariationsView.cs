/*
 * Shows two arrow buttons, vertically centered at the left and right screen edges, that step the
 * controller to the previous or next variation. Start places them inside the edges or just off the
 * screen according to shiftStatus. activate then slides them in or out through shift and turns
 * their drawing on or off.
 */
using UnityEngine;
using System.Collections;

public class VariationsView : MonoBehaviour {

	bool activated;
	
	public ObjectController controller;
	public int infoPaneWidth, infoTabWidth, infoTabHeight, shiftHeightDivisor = 5, shiftWidthDivisor = 20, padding = 5;
	public ShiftStatus shiftStatus;
	public InfoStatus infoStatus;
	public GUIStyle leftShiftSkin, rightShiftSkin;
	LTRect leftShift, rightShift, infoPane, infoTag;
	
	ShiftStatus currentShiftStatus;
	float shiftHeight, shiftWidth;
	
	public enum ShiftStatus {
		OPEN, CLOSED
	}
	
	public enum InfoStatus {
		OPEN, CLOSED
	}
		
	void Start () {
		currentShiftStatus = shiftStatus;
		// Both sizes come from integer divisions: at 1920 by 1080 with the default divisors each
		// arrow is 96 wide and 216 high, with its top at 540 minus 108, which is 432.
		shiftHeight = Screen.height / shiftHeightDivisor;
		shiftWidth = Screen.width / shiftWidthDivisor;
		switch (shiftStatus){
			case ShiftStatus.OPEN: 
				leftShift = new LTRect(padding, Screen.height / 2 - shiftHeight / 2 , shiftWidth, shiftHeight);	
				rightShift = new LTRect(Screen.width - shiftWidth - padding, Screen.height / 2 - shiftHeight / 2 , shiftWidth, shiftHeight);		
				break;
			
			case ShiftStatus.CLOSED: 
				leftShift = new LTRect(-shiftWidth, Screen.height / 2 - shiftHeight / 2 , shiftWidth, shiftHeight);	
				rightShift = new LTRect(Screen.width, Screen.height / 2 - shiftHeight / 2 , shiftWidth, shiftHeight);		
				break;
			}
		}
	
	void OnGUI(){		
		if(activated){	
		
			if(GUI.Button(leftShift.rect, string.Empty, leftShiftSkin)){
				controller.previous();
				}
			
			if(GUI.Button(rightShift.rect, string.Empty, rightShiftSkin)){
				controller.next();
				}

			
			}
		}
		
	/// <summary>
	/// Moves are relative to each arrow's current x, by its width plus padding, and the status
	/// check keeps a repeated call from adding a second offset.
	/// </summary>
	void shift(ShiftStatus status){
		switch (status){
			case ShiftStatus.OPEN:
				if(currentShiftStatus == ShiftStatus.CLOSED){
					Hashtable options = new Hashtable();
					options.Add("ease", LeanTweenType.easeInOutExpo);
					LeanTween.move(leftShift, new Vector2(leftShift.rect.x + shiftWidth + padding, leftShift.rect.y), 1F, options);
					LeanTween.move(rightShift, new Vector2(rightShift.rect.x - shiftWidth - padding, rightShift.rect.y), 1F, options);
					currentShiftStatus = status;
					}
				break;
			
			case ShiftStatus.CLOSED:
				if(currentShiftStatus == ShiftStatus.OPEN){
					Hashtable options = new Hashtable();
					options.Add("ease", LeanTweenType.easeInOutExpo);
					LeanTween.move(leftShift, new Vector2(leftShift.rect.x - shiftWidth - padding, leftShift.rect.y), 1F, options);
					LeanTween.move(rightShift, new Vector2(rightShift.rect.x + shiftWidth + padding, rightShift.rect.y), 1F, options);
					currentShiftStatus = status;
					}
				break;
			
			}
		
		}
	
	public void activate(bool status){
		activated = status;
		if(status) shift(ShiftStatus.OPEN);
		else shift(ShiftStatus.CLOSED);
		}
}
