/*
 * Runs a two-digit counter and two symbol slots built from SpriteAnim sprite sheets. SetUp must
 * run first: it builds each SpriteAnim, registers one single-frame animation per digit and per
 * symbol, then resets the values and switches to display mode 3. Setting a number splits it into
 * tens and ones, plays the matching frames and pushes one update to every animation. The display
 * mode also decides which digit pair shows the total and which background frame numBg uses.
 */
using UnityEngine;

public class PlanetUI : MonoBehaviour {
	/// <summary>
	/// Member names must match the animation names in SetUpAnimations, because SetSymbol plays
	/// type.ToString(); none maps to the blank frame.
	/// </summary>
	public enum SymbolType{Special,Locked,Bronze,Silver,Gold,none};
	
	public GameObject popTotalNumLeftGo;
	public GameObject popTotalNumRightGo;
	public GameObject popCurrentNumLeftGo;
	public GameObject popCurrentNumRightGo;
	public GameObject symbolSpecialGo;
	public GameObject symbolSpecialLowGo;
	public GameObject numBgGo;
	
	SpriteAnim popTotalNumLeft;
	SpriteAnim popTotalNumRight;
	SpriteAnim popCurrentNumLeft;
	SpriteAnim popCurrentNumRight;
	SpriteAnim symbolSpecial;
	SpriteAnim symbolSpecialLow;
	SpriteAnim numBg;
	
	int total;
	int current;
	/// <summary>
	/// Starts at 1 so that the SetDisplayMode(3) call in SetUp is not skipped by its equality
	/// check.
	/// </summary>
	int display = 1;
	
	public void SetUp(){
		popTotalNumLeft 	= new SpriteAnim(popTotalNumLeftGo,6,3);
		popTotalNumRight 	= new SpriteAnim(popTotalNumRightGo,6,3);
		popCurrentNumLeft 	= new SpriteAnim(popCurrentNumLeftGo,6,3);
		popCurrentNumRight 	= new SpriteAnim(popCurrentNumRightGo,6,3);
		symbolSpecial 		= new SpriteAnim(symbolSpecialGo,6,3);
		symbolSpecialLow 	= new SpriteAnim(symbolSpecialLowGo,6,3);
		SetUpAnimations(popTotalNumLeft);
		SetUpAnimations(popTotalNumRight);
		SetUpAnimations(popCurrentNumLeft);
		SetUpAnimations(popCurrentNumRight);
		SetUpAnimations(symbolSpecial);
		SetUpAnimations(symbolSpecialLow);
		
		numBg = new SpriteAnim(numBgGo,3,1);
		numBg.addAnimation("1",new int[]{0},0.1f,false);
		numBg.addAnimation("2",new int[]{1},0.1f,false);
		numBg.addAnimation("3",new int[]{2},0.1f,false);
		
		// total and current already default to 0, so these two calls return straight away.
		SetCurrentNum(0);
		SetTotalNum(0);
		SetSymbol(SymbolType.none);
		SetSymbolLow(SymbolType.none);
		SetDisplayMode(3);
	}
	/// <summary>
	/// Advances every SpriteAnim once so a newly played frame shows without waiting for another
	/// update.
	/// </summary>
	void UpdateAnims(){
		popTotalNumLeft.update();
		popTotalNumRight.update();
		popCurrentNumLeft.update();
		popCurrentNumRight.update();
		symbolSpecial.update();
		symbolSpecialLow.update();
		numBg.update();
	}
	/// <summary>
	/// Frame 5 is the blank frame and is skipped in the digit run, so digits 5 to 9 use frames 6 to
	/// 10.
	/// </summary>
	void SetUpAnimations(SpriteAnim sAnim){
		sAnim.addAnimation("none",new int[]{5},0,false);
		
		sAnim.addAnimation("0",new int[]{0},0,false);
		sAnim.addAnimation("1",new int[]{1},0,false);
		sAnim.addAnimation("2",new int[]{2},0,false);
		sAnim.addAnimation("3",new int[]{3},0,false);
		sAnim.addAnimation("4",new int[]{4},0,false);
		sAnim.addAnimation("5",new int[]{6},0,false);
		sAnim.addAnimation("6",new int[]{7},0,false);
		sAnim.addAnimation("7",new int[]{8},0,false);
		sAnim.addAnimation("8",new int[]{9},0,false);
		sAnim.addAnimation("9",new int[]{10},0,false);
		
		sAnim.addAnimation("Special",new int[]{11},0,false);
		sAnim.addAnimation("Locked",new int[]{12},0,false);
		sAnim.addAnimation("Bronze",new int[]{13},0,false);
		sAnim.addAnimation("Silver",new int[]{14},0,false);
		sAnim.addAnimation("Gold",new int[]{15},0,false);
	}
	
	public void HidePopCurrent(){
		popCurrentNumLeft.play("none");
		popCurrentNumRight.play("none");
	}
	public void HidePopTotal(){
		popTotalNumLeft.play("none");
		popTotalNumRight.play("none");
	}
	
	
	/// <summary>
	/// Splits the number by repeated subtraction: 37 gives d1 = 3 and d2 = 7; a negative input ends
	/// with d2 clamped to 0.
	/// </summary>
	public void SetTotalNum(int num){
		if(total == num) return;
		total = num;
		int d1 = 0;
		int d2 = 0;
		while(num > 9){
			d1 ++;
			num -= 10;
		}
		d2 = num;
		if(d1 < 0)d1 = 0;
		if(d2 < 0)d2 = 0;
		
		// In mode 1 the total is drawn in the current-number sprites, since SetDisplayMode blanks
		// the total pair in that mode.
		if(display == 1){
			popCurrentNumLeft.play(d1.ToString());
			popCurrentNumRight.play(d2.ToString());
		}else{
			popTotalNumLeft.play(d1.ToString());
			popTotalNumRight.play(d2.ToString());
		}
		
		UpdateAnims();
	}
	public void SetCurrentNum(int num){
		
		if(num == current)return;
		
		current = num;
		// In mode 1 the current value is stored but not drawn, because its sprites hold the total.
		if(display == 1)return;
		
		int d1 = 0;
		int d2 = 0;
		while(num > 9){
			d1 ++;
			num -= 10;
		}
		d2 = num;
		if(d1 < 0)d1 = 0;
		if(d2 < 0)d2 = 0;
		
		
		popCurrentNumLeft.play(d1.ToString());
		popCurrentNumRight.play(d2.ToString());
		
		UpdateAnims();
	}
	public void SetSymbol(SymbolType type){
		symbolSpecial.play(type.ToString());
		UpdateAnims();
	}
	public void SetSymbolLow(SymbolType type){
		symbolSpecialLow.play(type.ToString());
		UpdateAnims();
	}
	
	
	/// <summary>
	/// Resets the cached values to -1 so the setters' equality checks cannot skip, which forces
	/// both numbers to redraw under the new mode; mode 1 then blanks the total pair. numBg plays
	/// the mode as an animation name, so only modes 1, 2 and 3 have frames.
	/// </summary>
	public void SetDisplayMode(int circleAmount){
		if(circleAmount == display)return;
		display = circleAmount;
		int t = total, c = current;
		total = current = -1;
		SetTotalNum(t);
		SetCurrentNum(c);
		if(circleAmount == 1){
			popTotalNumLeft.play("none");
			popTotalNumRight.play("none");
		}
		SetCurrentNum(current);
		SetTotalNum(total);
		numBg.play(circleAmount.ToString());
		UpdateAnims();
	}
}
