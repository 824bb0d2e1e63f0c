/*
 * Holds the screen-relative layout of a sliding GUI element and moves its LTRect with LeanTween
 * between three placements that differ only in y. initialize turns the divisors into pixel sizes
 * and into the shown, flag and hidden points. transition starts a move and records its target in
 * nextPosition. updatePosition then copies that target into currentPosition, which render reads to
 * decide whether the element counts as shown.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]

public class IGUIElement {

	public float heightDivisor = 5, widthDivisor = 1, x, y, flagOffset = 15, hiddenOffset = 1, fadeDelay, buttonsWidth = 1;
	public int rank, depth;
	public string text = "Teemo";
	public Position position;
	public IView view;
	
	private float height, width, xpos, ypos, foff, hoff;
	
	public enum Position {
		FLAG_ONLY, SHOWN, HIDDEN
		}
	
	protected float hintBoxHeight, hintBoxWidth;
	protected LTRect LTrect;
	protected Position currentPosition;
	protected Position nextPosition;
	
	protected float buttonWidth;
	
	protected Vector2 FLAG_POSITION;
	protected Vector2 SHOWN_POSITION;
	protected Vector2 HIDDEN_POSITION;	
	
	public IGUIElement(){
		initialize();
		}
	
	public void initialize(){		
		currentPosition = position;	
		
		height = Screen.height / heightDivisor;
		width = Screen.width / widthDivisor;
		// Zero x or y means the screen edge; any other value divides the screen size, so x 4 on a
		// 1920 px wide screen puts the element at 480.
		xpos = x == 0 ? 0 : Screen.width / x;
		ypos = y == 0 ? 0 : Screen.height / y;
		
		hintBoxHeight = height;
		buttonWidth = height * buttonsWidth;
		
		foff = Screen.height / flagOffset;
		// On a 1080 px high screen, flagOffset 15 lowers the flag point by 72 px and hiddenOffset
		// 1 lowers the hidden point by 1080 px, a full screen below the shown point.
		hoff = Screen.height / hiddenOffset;
		
		SHOWN_POSITION = new Vector2(xpos, ypos);
		FLAG_POSITION = new Vector2(xpos, ypos + foff);
		HIDDEN_POSITION = new Vector2(xpos, ypos + hoff);
		
		switch (position){
			
			case Position.HIDDEN:
				LTrect = new LTRect(xpos, ypos + hoff, width, height);
				break;
			
			case Position.SHOWN:
				LTrect = new LTRect(xpos, ypos, width, height);
				break;
				
			case Position.FLAG_ONLY: 
				LTrect = new LTRect(xpos, ypos + foff, width, height);
				break;
				
			}
		
		}
	
	public void transition(Position newposition){
		
		Hashtable faded = new Hashtable();
		Hashtable toShow = new Hashtable();		
		
		nextPosition = newposition;
		
		faded.Add("ease", LeanTweenType.easeOutQuad);
		
		toShow.Add("ease", LeanTweenType.easeInOutExpo);
		// Hidden and flag moves change currentPosition only when the tween completes, through
		// updatePosition called on the view's game object.
		toShow.Add("onComplete", "updatePosition");
		toShow.Add("onCompleteTarget", view.gameObject);
		
		switch (newposition){
				
			case Position.HIDDEN: 
				if(currentPosition != Position.HIDDEN) LeanTween.move(LTrect, HIDDEN_POSITION, 1F, toShow); 
				break;
			
			case Position.SHOWN: 
				if(currentPosition != Position.SHOWN) {
					if(currentPosition == Position.HIDDEN) LeanTween.move(LTrect, SHOWN_POSITION, 1F + fadeDelay, faded);
					else LeanTween.move(LTrect, SHOWN_POSITION, 1F, faded);
					// Shown is recorded at once, so render reports true while the element is still
					// sliding in; coming from hidden, the move lasts 1 plus fadeDelay seconds.
					updatePosition();
					}
				break;
				
			case Position.FLAG_ONLY: 
				if(currentPosition != Position.FLAG_ONLY) LeanTween.move(LTrect, FLAG_POSITION, 1F, toShow);
				break;
			}
		}
	
	public void show(int rank){
		if(rank < this.rank) transition(Position.HIDDEN);
		else transition(Position.SHOWN);
		}
		
	public void toTab(){
		if(currentPosition != Position.HIDDEN) transition(Position.FLAG_ONLY);
		}
	
	public void updatePosition(){
		if(currentPosition != nextPosition) {
			currentPosition = nextPosition;
			}
		}
	
	public Rect rect(){return LTrect.rect;}
	public LTRect LT(){return LTrect;}
	public bool render() {return currentPosition == Position.SHOWN;}
	}
