/*
 * Animates a grid sprite sheet by moving the texture offset and scale of a GameObject's material.
 * addAnimation registers named animations as lists of tile indices with a per-frame delay and a
 * loop flag. play selects one and rewinds it, and update or updateWithCallbacks must then be
 * called every frame to advance it. When a non-looping animation passes its last frame, animIsDone
 * is set and animDone fires with the animation name.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteAnim
{
	public delegate void AnimDoneDel(string animName);

	private GameObject go;
	private Material mat;
	public	string	currentAnim;
	
	private int colCount;
	private int rowCount;
	
	private Vector2 size;
	/// <summary>
	/// Position within currentFrames, not a tile index.
	/// </summary>
	private int arrayIndex;
	
	private float currentDelay;
	private float currentDelayMax;
	private bool currentLoops;
	/// <summary>
	/// When true, the shared material changes, so every object using it shows the same frame;
	/// otherwise the renderer's own material is used.
	/// </summary>
	public	bool sharedMat;
	public	bool animIsDone;
	
	//Anims
	Dictionary<string, int[]> animFrameDict = new Dictionary<string, int[]>();
	private int[] currentFrames;
	Dictionary<string, float> animDelayDict = new Dictionary<string, float>();
	Dictionary<string, bool> animLoopDict = new Dictionary<string, bool>();
	Dictionary<string, int[]> animCallbackFrameDict = new Dictionary<string, int[]>();
	Dictionary<string, SpriteAnim.AnimDoneDel[]> animCallbackDict = new Dictionary<string, SpriteAnim.AnimDoneDel[]>();
	int[] currentCallbackFrames;
	SpriteAnim.AnimDoneDel[] currentCallbacks;
	
	public event SpriteAnim.AnimDoneDel animDone;
	
	//targeted animFrame
	int targetFrame;

	public	SpriteAnim(GameObject animObject, int columns, int rows )
	{
		go = animObject;
		colCount = columns;
		rowCount = rows;
		
		// Size of one tile in UV units; 10 columns and 10 rows give 0.1 by 0.1.
		size = new Vector2(1.0f / colCount, 1.0f / rowCount);
	}
	 
	public void update()
	{
		if(currentAnim == null || animIsDone)
			return;
		
		currentDelay += Time.deltaTime;
		// A frame is shown only after the accumulated time exceeds the delay; any leftover time is
		// dropped at the reset to 0.
		if(currentDelay > currentDelayMax)
		{
			currentDelay = 0;
		}
		else
		{
			return;
		}

		int index  = currentFrames[arrayIndex] ;
		// Tiles are numbered left to right from the top row. On a 10 by 10 sheet, index 23 gives
		// column 3 and row 2, so the offset is (0.3, 1 - 0.1 - 0.2) = (0.3, 0.7).
		int u = index % colCount;
		int v = index / colCount;
		
		Vector2 offset = new Vector2(u * size.x, 1.0f - size.y - v * size.y);
		
		if(!sharedMat)
		{
			go.renderer.material.mainTextureOffset = offset;
			go.renderer.material.mainTextureScale = size;
		}
		else
		{
			go.renderer.sharedMaterial.mainTextureOffset = offset;
			go.renderer.sharedMaterial.mainTextureScale = size;
		}
		arrayIndex++;
        if(arrayIndex >=currentFrames.Length)
		{
			if(currentLoops)
			{
				arrayIndex = 0;
			}
			else
			{
				animIsDone = true;
				if(animDone != null)
					animDone(currentAnim);
			}
		}
	}
	
	public void updateWithCallbacks()
	{
		
		if(currentAnim == null || animIsDone)
			return;
		
		currentDelay += Time.deltaTime;
		// Reads the delay and loop flag from the dictionaries rather than the values cached by
		// play.
		if(currentDelay > animDelayDict[currentAnim])
		{
			currentDelay = 0;
		}
		else
		{
			return;
		}

		int index  = currentFrames[arrayIndex] ;
		int u = index % colCount;
		int v = index / colCount;
		
		Vector2 offset = new Vector2(u * size.x, 1.0f - size.y - v * size.y);
		
		if(!sharedMat)
		{
			go.renderer.material.mainTextureOffset = offset;
			go.renderer.material.mainTextureScale = size;
		}
		else
		{
			go.renderer.sharedMaterial.mainTextureOffset = offset;
			go.renderer.sharedMaterial.mainTextureScale = size;
		}
		// A callback fires when its entry in callbackFrames equals the position in the frame list,
		// so callbacks needs at least as many entries as callbackFrames.
		for(int c = 0; c < currentCallbackFrames.Length; c++)
		{
			if(currentCallbackFrames[c] == arrayIndex && currentCallbacks[c] != null)
			{
				currentCallbacks[c](currentAnim);
			}
		}
		arrayIndex++;
        if(arrayIndex >=currentFrames.Length)
		{
			if(animLoopDict[currentAnim])
			{
				arrayIndex = 0;
			}
			else
			{
				animIsDone = true;
				if(animDone != null)
					animDone(currentAnim);
			}
		}
	}

	public	void addAnimation( string animName, int[] frames, float delay, bool loops)
	{
		// Dictionary.Add throws when the name is already registered.
		animFrameDict.Add(animName, frames);
		animDelayDict.Add(animName, delay);
		animLoopDict.Add(animName, loops);
		animCallbackFrameDict.Add(animName, new int[0]);
		animCallbackDict.Add(animName, new SpriteAnim.AnimDoneDel[0]);
	}
	
	public	void addAnimation( string animName, int[] frames, int[] callbackFrames, SpriteAnim.AnimDoneDel[] callbacks,  float delay, bool loops)
	{
		animFrameDict.Add(animName, frames);
		animDelayDict.Add(animName, delay);
		animLoopDict.Add(animName, loops);
		animCallbackFrameDict.Add(animName, callbackFrames);
		animCallbackDict.Add(animName, callbacks);
	}

	public	bool play(string name, bool forceRestart)
	{
		// Replaying the current animation does nothing unless forceRestart is set; the return
		// value says whether it restarted.
		if(name == currentAnim && !forceRestart)
			return false;
		
		currentAnim = name;
		currentFrames = animFrameDict[name];
		animIsDone = false;
		arrayIndex = 0;
		
		currentDelayMax = animDelayDict[name];
		// Starting at 1 makes the first update show frame 0 at once whenever the delay is under
		// one second.
		currentDelay = 1;

		currentLoops = animLoopDict[name];		
		
		currentCallbackFrames = animCallbackFrameDict[name];
		currentCallbacks = animCallbackDict[name];
		return true;
	}
	
	public	bool setFrame(int frameNum)
	{
		// Clearing currentAnim stops update from changing the frame and lets a later play of the
		// same name start again.
		currentAnim = null;
		int index  = frameNum;
		int u = index % colCount;
		int v = index / colCount;
		
		Vector2 offset = new Vector2(u * size.x, 1.0f - size.y - v * size.y);
		if(!sharedMat)
		{
			go.renderer.material.SetTextureOffset("_MainTex", offset);
			go.renderer.material.SetTextureScale("_MainTex", size);
		}
		else
		{
			go.renderer.sharedMaterial.SetTextureOffset("_MainTex", offset);
			go.renderer.sharedMaterial.SetTextureScale("_MainTex", size);
		}
		
		return true;
	}
	
	public	bool play(string name)
	{
		    return play(name, false);
	}
}
